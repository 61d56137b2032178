/*
 * Moves the carts that carry fruit pulp. CarEnterFruitMixStage activates cart Index and hands it
 * to PathManage with OnMoveOver, which forwards to CallBack when the path ends. CarryAwaySodaBin
 * removes the cart's DOTweenPath, moves the cart to SecondEndPosition over one second, then
 * advances Index so the next call uses the next cart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace Soda {

	public class SodaCarManager : MonoBehaviour {

		/// <summary>
		/// 小车管理器的索引
		/// </summary>
		public int Index;

		/// <summary>
		/// 小车列表
		/// </summary>
		public GameObject[] CarryCar;

		/// <summary>
		/// The tween path.
		/// </summary>
		public DOTweenPath TweenPath;

		/// <summary>
		/// The call back.
		/// </summary>
		public UnityAction CallBack;

		public PathManager PathManage;

		/// <summary>
		/// 在装灌环节小车的位置
		/// </summary>
		[Tooltip("在装灌环节小车的位置")]
		public Transform FirstEndPosition;

		public Transform SecondEndPosition;

		/// <summary>
		/// 让小车进入装灌阶段
		/// </summary>
		public void CarEnterFruitMixStage () {
			// CallBack must be set before this call, because OnMoveOver invokes it without a null
			// check.
			CarryCar [Index].SetActive (true);
			PathManage.Init (CarryCar [Index].transform, OnMoveOver);
		}

		/// <summary>
		/// 将果浆搬走
		/// </summary>
		public IEnumerator CarryAwaySodaBin () {

			// Removing the path component stops it from driving the cart while DOMove takes over.
			Destroy (CarryCar[Index].GetComponent<DOTweenPath>());
            if (Index >= 2) {

                CarryCar[Index].transform.DOMove(SecondEndPosition.position,1);
                yield return new WaitForSeconds(1);
            } else {
                  CarryCar[Index].transform.DOMove(SecondEndPosition.position,1);
                yield return new WaitForSeconds(1);
            }
			// Index is advanced only after the move, so the next CarEnterFruitMixStage picks the
			// following cart.
			Index++;
		}

		/// <summary>
		/// 小车完成运动之后调用此方法
		/// </summary>
		void OnMoveOver () {
			CallBack();
		}
	}

}
