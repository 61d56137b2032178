/*
 * Animates a loading-screen soda bottle from its own x position each frame. Start finds the
 * material whose name contains "yeti". LateUpdate then drives that material's "_high" shader float
 * and slides the Cap child down.
 */
using System;
using UnityEngine;

namespace Soda
{
	public class LoadingSoda : MonoBehaviour
	{
		private void Start()
		{
			this.sodaMaterial = (Array.Find<Material>(this.SodaRenderer.materials, (Material x) => x.name.Contains("yeti")));
		}

		private void LateUpdate()
		{
			// t maps x = -0.25 to 0.2 and x = 0.25 to 1.2. Mathf.Lerp clamps t to 0..1, so x = 0
			// gives t = 0.7, which sets "_high" to 0.07 and the cap height to 0.3.
			float t = this.transform.position.x + 0.25f;
			t *= 2f;
			t += 0.2f;
			this.sodaMaterial.SetFloat("_high", Mathf.Lerp(0f, 0.1f, t));
			this.Cap.transform.localPosition = new Vector3(0f, Mathf.Lerp(1f, 0f, t), 0f);
		}

		public Renderer SodaRenderer;

		private Material sodaMaterial;

		public GameObject Cap;
	}
}
