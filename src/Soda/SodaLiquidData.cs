  /*
   * Captures the liquid shader settings of a material into serializable fields, so they can be
   * saved and later applied to another material. The constructor reads 8 floats and 8 colours by
   * property name, and SetMaterial writes the same 16 properties back under the same names.
   * Assigning the colours relies on conversions between Color and SerializableV4, which lets the
   * values survive binary saving.
   */
  using UnityEngine;

namespace Soda
{
	[System.Serializable]
	/// <summary>
	/// Soda material data.
	/// </summary>
	public class SodaLiquidData
	{

		/// <summary>
		/// The high.
		/// </summary>
		public float High;
		public float Scale;
		public float Amplitude;
		public SerializableV4 Color;
		public float Intensity;
		public float Speed;
		public float Fresnel;
		public SerializableV4 FresnelColor;
		public float Remap1_oMax;
		public float Remap2_oMax;
		#region color array
		/// <summary>
		///The gradient array first _Color.
		/// </summary>
		public SerializableV4 _Color1;
		/// <summary>
		///The gradient array second _Color.
		/// </summary>
		public SerializableV4 _Color2;
		/// <summary>
		///The gradient array Third _Color.
		/// </summary>
		public SerializableV4 _Color3;
		/// <summary>
		///The gradient array Fourth _Color.
		/// </summary>
		public SerializableV4 _Color4;
	/// <summary>
		///The gradient array Fifth _Color.
		/// </summary>
		public SerializableV4 _Color5;

		/// <summary>
		///The gradient array sixth _Color.
		/// </summary>
		public SerializableV4 _Color6;

		/// <summary>
		/// Each name must match a property of the liquid shader; the same names are used in
		/// SetMaterial, and the two lists must stay in step.
		/// </summary>
		public SodaLiquidData(Material material)
		{
			this.High = material.GetFloat ("_high");
			this.Scale = material.GetFloat ("_Scale");
			this.Amplitude = material.GetFloat ("_amplitude");
			this.Color = material.GetColor ("_Color");
			this.Intensity = material.GetFloat ("_Intensity");
			this.Speed = material.GetFloat ("_Speed");
			this.Fresnel = material.GetFloat ("_Fresnel");
			this.FresnelColor = material.GetColor ("_FresnelColor");

			this.Remap1_oMax = material.GetFloat ("_remap1_oMax");
			this.Remap2_oMax = material.GetFloat ("_remap2_oMax");

			this._Color1 = material.GetColor ("_Color1");
			this._Color2 = material.GetColor ("_Color2");
			this._Color3 = material.GetColor ("_Color3");
			this._Color4 = material.GetColor ("_Color4");
			this._Color5 = material.GetColor ("_Color5");
			this._Color6 = material.GetColor ("_Color6");
		}

		/// <summary>
		/// Writes into the material that is passed in and returns that same instance, so the call
		/// can be chained; the material is not copied.
		/// </summary>
		public Material SetMaterial(Material material)
		{
			material.SetFloat ("_high", this.High);
			material.SetFloat ("_Scale", this.Scale);
			material.SetFloat ("_amplitude", this.Amplitude);
			material.SetColor ("_Color", this.Color);
			material.SetFloat ("_Intensity", this.Intensity);
			material.SetFloat ("_Speed", this.Speed);
			material.SetFloat ("_Fresnel", this.Fresnel);
			material.SetColor ("_FresnelColor", this.FresnelColor);
			material.SetFloat ("_remap1_oMax", this.Remap1_oMax);
			material.SetFloat ("_remap2_oMax", this.Remap2_oMax);
			material.SetColor ("_Color1", this._Color1);
			material.SetColor ("_Color2", this._Color2);
			material.SetColor ("_Color3", this._Color3);
			material.SetColor ("_Color4", this._Color4);
			material.SetColor ("_Color5", this._Color5);
			material.SetColor ("_Color6", this._Color6);
			return material;
		}

		#endregion
    }
}
