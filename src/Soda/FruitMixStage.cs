/*
 * Coroutine that raises a tank's liquid level by one step and tints it with the mixed color. Each
 * call fills one of three levels, and every three calls move on to the next renderer in
 * MeshRender.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace Soda {

	public class FruitMixStage : MonoBehaviour {

		Material _targetMaterial;

		public MeshRenderer[] MeshRender;

		int _index;

		public int LiquipNum;

		public IEnumerator FruitMixProcess (Color mixColor) {
			yield return null;
			// LiquipNum cycles 1, 2, 3, 1, and so on: at 3 it is reset to 0 before the increment.
			if (LiquipNum >= 3) {
				LiquipNum = 0;
			}
			LiquipNum++;
			// _index / 3 picks the renderer, so calls 0–2 use MeshRender[0] and calls 3–5 use
			// MeshRender[1].
			foreach (var item in MeshRender [_index / 3].materials) {
				if (item.name.Contains ("zhazhiye")) {
					_targetMaterial = item;
					break;
				}
			}
			_index++;
			_targetMaterial.DOFloat (0.031111112f * LiquipNum, "_high", 2.0f / 3f).SetEase (Ease.Linear);
			_targetMaterial.DOColor (mixColor, 0.01f);
			yield return new WaitForSeconds (2.0f / 3f);
		}

	}

}
