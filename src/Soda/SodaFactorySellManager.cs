/*
 * Runs the selling loop. StartSell moves the camera; when the move ends, the soda box is set up
 * and customers are created one after another from a Character list built in Start, wrapping
 * around its end. Each customer walks in and turns. If sodas remain, the customer can be served;
 * if not, it plays sad and the game ends with a scene load. Serving is chained through callbacks:
 * drag to look, drink to stop dragging, pay to the register, and coin end to leave. After leaving,
 * the customer is destroyed and the next one created, so only _currentCreatedCharacter exists at a
 * time.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Soda
{
    public class SodaFactorySellManager : MonoBehaviour
    {
        public Camera SellCamera;
        public SodaFactorySellSodaBox SodaBox;
        public SodaFactorySellCharacter[] Characters;
        public Transform[] EnterPath;
        public Transform[] LeavePath;
        public Transform CharacterParent;
        public SodaFactorySellCashRegister CashRegister;
        public SodaFactorySellCharacterAnimatorHash CharacterHash;

        private List<Character> _randomCharacterList;
        private int _currentCharacterIndex;
        private Vector3[] _enterPath;
        private Vector3[] _leavePath;
        private SodaFactorySellCharacter _currentCreatedCharacter;
        // Use this for initialization
        void Start()
        {
            // The list is sized to the number of Character names; CreateCharacter indexes it
            // modulo its length.
            _randomCharacterList = Utility.MultiRangeEnum<Character>(Enum.GetNames(typeof(Character)).Length);
            _enterPath = new Vector3[EnterPath.Length];
            _leavePath = new Vector3[LeavePath.Length];
            // Path markers are copied as world positions once, so moving the markers later does
            // not change the paths.
            for (int i = 0; i < _enterPath.Length; i++)
            {
                _enterPath[i] = EnterPath[i].transform.position;
            }
            for (int i = 0; i < _leavePath.Length; i++)
            {
                _leavePath[i] = LeavePath[i].transform.position;
            }

            // When all coins are collected, the current customer leaves.
            CashRegister.SetGetCoinEndCallback(CharacterDrinkEnd);
        }

        void Update()
        {

        }

        public void StartSell()
        {
            // Resets the index so the first customer uses the list's first entry.
            _currentCharacterIndex = 0;
            Singleton<SodaFactoryCameraController>.Instance.TweenCamera(SellCamera, TweenCameraEnd);
        }

        private void TweenCameraEnd()
        {
            SodaBox.Init();
            SodaBox.gameObject.SetActive(true);
            CreateCharacter();

            SoundPlayManager.PlaySellBackgroundSound();
        }

        private void CreateCharacter()
        {
            int index = _currentCharacterIndex;
            // Wraps past the end of the list; for example, with 4 entries an index of 5 becomes 1.
            if (index >= _randomCharacterList.Count)
            {
                index = index % _randomCharacterList.Count;
            }
            Character currentCharacter = _randomCharacterList[index];
            // Needs one prefab per character type in Characters, or characterPrefab is null.
            SodaFactorySellCharacter characterPrefab = Array.Find(Characters, (x) => { return x.CharacterType == currentCharacter; });
            GameObject go = Utility.InstantiateGO(characterPrefab.gameObject, CharacterParent);
            // Placed on the first path point so the walk starts where the path begins.
            go.transform.position = _enterPath[0];
            _currentCreatedCharacter = go.GetComponent<SodaFactorySellCharacter>();
            _currentCreatedCharacter.Init(CharacterHash);
            // Dragging is switched off once drinking starts, so a second soda cannot be given.
            _currentCreatedCharacter.SetStartDrinkCallback(() => SodaBox.SetCanDragSoda(false));
            _currentCreatedCharacter.SetPayEndCallback(CashRegister.SetPriceAndCreateCoin);
            _currentCreatedCharacter.MovePath(_enterPath, 0.6f, CharacterEnterEnd);
            // The box's drag callbacks are rebound to each new customer, replacing those of the
            // destroyed one.
            SodaBox.SetDragSodaCallback(_currentCreatedCharacter.SetLookAt, _currentCreatedCharacter.LookAtEnd);
            if (_currentCreatedCharacter.CharacterType == Character.河马)
                SoundPlayManager.PlayLoopEffectSound(SodaEffectSounds.河马走来);
            else
                SoundPlayManager.PlayLoopEffectSound(SodaEffectSounds.兔子刺猬狐狸走来);
            // Advanced after creation so the next call takes the next entry.
            _currentCharacterIndex++;
        }

        private void CharacterEnterEnd()
        {
            SoundPlayManager.StopLoopEffectSound();
            CashRegister.Init();
            // Turns to yaw 180 over 0.3 s, then checks whether any soda is left.
            _currentCreatedCharacter.transform.DOLocalRotate(new Vector3(0, 180, 0), 0.3f).OnComplete(()=> 
            {
                if (SodaBox.RemainSodaNumber > 0)
                {
                    SodaBox.SetCanDragSoda(true);
                }
                else
                {
                    _currentCreatedCharacter.PlaySad();
                    // The guide sound's length is used as the delay, so the scene loads after the
                    // voice has played.
                    float guideTime = SoundPlayManager.PlayGuideSound(SodaGuideSounds.对不起果汁都卖完了);
                    StartCoroutine(DelayEndGame(guideTime));
                }
            });
        }

        IEnumerator DelayEndGame(float delay)
        {
            yield return new WaitForSeconds(delay);
            LoadingScene.Load(ProjectScene.欢迎界面);
            DataCollection.SendEventEnd(DataCollection.DataCollectionConfig.场景时长宝宝果汁商店);
            PlayerStorageData.CompleteGameTime++;
            DataCollection.SendCompleteSell();
        }

        private void CharacterDrinkEnd()
        {
            if (_currentCreatedCharacter.CharacterType == Character.河马)
                SoundPlayManager.PlayLoopEffectSound(SodaEffectSounds.河马走远);
            else
                SoundPlayManager.PlayLoopEffectSound(SodaEffectSounds.兔子刺猬狐狸走远);
            // Leaves at the same speed it entered with.
            _currentCreatedCharacter.MovePath(_leavePath, 0.6f, () =>
            {
                SoundPlayManager.StopLoopEffectSound();
                // Destroying the customer and creating the next keeps the loop going until a
                // customer arrives with no sodas left.
                Destroy(_currentCreatedCharacter.gameObject);
                CreateCharacter();
            });
        }
    }
}
