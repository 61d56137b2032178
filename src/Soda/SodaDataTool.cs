  /*
   * Keeps saved values in a static dictionary that is stored as one Base64 string under the
   * PlayerPrefs key "SodaStorageData". The static constructor loads this dictionary before any
   * member is used. Every setter and delete then writes the whole dictionary back through Save.
   * Getters return the default for a missing key and otherwise unbox the stored object. Loading
   * deserializes through SavedTypesBinder, which limits which types can come back.
   */
  using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

namespace Soda
{
	public class SodaDataTool
	{

		private static Dictionary<string, object> storageData;
		/// <summary>
		/// Set once by Load; until then Save does nothing, so stored data is never overwritten
		/// before it has been read.
		/// </summary>
		private static bool isDataLoaded;
		static SodaDataTool ()
		{
			Load ();
			
		}
		
		/// <summary>
		/// The indexer replaces any existing value, so writing a duplicate key overwrites it, even
		/// with a different type.
		/// </summary>
		public static void SetString (string key, string value)
		{
			
			storageData [key] = value;
			
			Save ();
		}
		
		public static void SetInt (string key, int value)
		{
			
			storageData [key] = value;
			Save ();
		}
		
		public static void SetFloat (string key, float value)
		{
			
			storageData [key] = value;
			Save ();
		}
		
		public static void SetBool (string key, bool value)
		{
			
			storageData [key] = value;
			Save ();
		}
		
		public static void SetByteArray (string key, params byte[] value)
		{
			
			storageData [key] = value;
			Save ();
		}
		public static void SetObject (string key, object value)
		{
			
			if (storageData ==null )   Load ();
			storageData [key] = value;
			Save ();
		}

		
		public static string GetString (string key, string defaultValue = "")
		{
			if (storageData.ContainsKey (key)) {
				// ToString lets any stored type read as text; for example, an int 5 returns "5".
				return storageData [key].ToString ();
			} else {
				return defaultValue;
			}
		}
		
		public static int GetInt (string key, int defaultValue = 0)
		{
			if (storageData.ContainsKey (key)) {
				// Unboxing needs the exact stored type, so a key saved with SetFloat and read here
				// throws InvalidCastException.
				return (int)storageData [key];
			} else {
				return defaultValue;
			}
		}
		
		public static float GetFloat (string key, float defaultValue = 0)
		{
			if (storageData.ContainsKey (key)) {
				return (float)storageData [key];
			} else {
				return defaultValue;
			}
		}
		
		public static bool GetBool (string key, bool defaultValue = false)
		{
			if (storageData.ContainsKey (key)) {
				return (bool)storageData [key];
			} else {
				return defaultValue;
			}
		}
		
		public static byte[] GetByteArray (string key, byte[] defaultValue = null)
		{
			if (storageData.ContainsKey (key)) {
				// Returns the array instance held in the dictionary, so later edits to it are
				// written out on the next Save.
				return (byte[])storageData [key];
			} else {
				return defaultValue;
			}
		}
		public static object GetObject(string key,object defaultValue= null)
		{
			if (storageData.ContainsKey (key)) {
				return storageData [key];
			} else {
				return defaultValue;
			}
		}

		public static bool HasKey(string key)
		{
			return storageData.ContainsKey (key);
		}
		public static void DeleteKey(string key)
		{
			// Removing an absent key does not throw; the store is still saved.
			storageData.Remove (key);
			Save ();
		}
		public static void DeleteAll()
		{
			storageData = new Dictionary<string, object> ();
			Save ();
		}
		
		public static void Save ()
		{
			if (!isDataLoaded) {
				return;
			}
			
			var binaryFormatter = new BinaryFormatter ();
			using (var memoryStream = new MemoryStream ()) {
				// Serializes the whole dictionary on every call; a value whose type is not
				// serializable makes this throw.
				binaryFormatter.Serialize (memoryStream, storageData);
				PlayerPrefs.SetString ("SodaStorageData", Convert.ToBase64String (memoryStream.ToArray ()));
			}
		}
		
		public static void Load ()
		{
			if (!isDataLoaded) {
				if (PlayerPrefs.HasKey ("SodaStorageData")) {
					// Saved data that was edited and can no longer be read starts over empty.
					try {
						byte[] bytes = Convert.FromBase64String (PlayerPrefs.GetString ("SodaStorageData"));
						var binaryFormatter = new BinaryFormatter ();
						binaryFormatter.Binder = new SavedTypesBinder ();
						using (var memoryStream = new MemoryStream (bytes)) {
							// If the data holds some other root type, the as cast yields null and
							// the store starts empty.
							storageData = binaryFormatter.Deserialize (memoryStream) as Dictionary<string, object> ?? new Dictionary<string, object> ();
						}
					} catch (Exception) {
						storageData = new Dictionary<string, object> ();
					}
				} else {
					storageData = new Dictionary<string, object> ();
				}
				// Set even after an empty fallback, so the next Save replaces the unreadable data.
				isDataLoaded = true;
			}
		}

		/// <summary>
		/// Lets the saved data bring back only the types that SodaDataTool stores: its dictionary
		/// and the game's saved soda data (plain values and byte arrays are not bound by type).
		/// </summary>
		private sealed class SavedTypesBinder : SerializationBinder
		{
			public override Type BindToType (string assemblyName, string typeName)
			{
				// An unknown or unlisted type throws here, which aborts the deserialization;
				// Load's catch then starts with an empty store.
				Type type = Type.GetType (typeName + ", " + assemblyName);
				if (type == null || !IsSavedType (type)) {
					throw new SerializationException ("Not a saved type: " + typeName);
				}
				return type;
			}

			private static bool IsSavedType (Type type)
			{
				// For example, Dictionary<string, object> passes: its definition is listed, and
				// string and object both pass the recursive check.
				if (type.IsGenericType) {
					Type definition = type.GetGenericTypeDefinition ();
					bool isStringComparer = typeof(EqualityComparer<string>).IsAssignableFrom (type) && type.Assembly == typeof(object).Assembly;
					return (definition == typeof(Dictionary<,>) || definition == typeof(KeyValuePair<,>) || definition == typeof(List<>) || isStringComparer)
						&& Array.TrueForAll (type.GetGenericArguments (), IsSavedType);
				}
				// Enums must be declared in this assembly, which covers the game's own enum
				// fields.
				return type == typeof(string) || type == typeof(object)
					|| type == typeof(SodaConfigData) || type == typeof(SodaLiquidData) || type == typeof(SerializableV4)
					|| (type.IsEnum && type.Assembly == typeof(SodaDataTool).Assembly);
			}
		}
	}


}
