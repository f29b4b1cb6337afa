/*
 * Spawns a reward pop-up at this object's position, flies it to a target object while scaling it,
 * and destroys it when the flight time ends. SpawnBonus creates and fills the copy, and MoveBonus
 * starts the tween and schedules the removal.
 */
using UnityEngine;
using Holoville.HOTween;
using MiniGames;

namespace Zendanor
{
    public class BonusSpawnerGUI : MonoBehaviour
    {

        [SerializeField]
        private BonusContainerGUI _bonusContainerPrf;

        [SerializeField]
        private EaseType _easeType = EaseType.EaseOutCirc;

        [SerializeField]
        private float _duration = 1;

        [SerializeField]
        private float _startScale = 1;
        [SerializeField]
        private float _endScale = 1;

        [SerializeField]
        private Color _color = Color.green;

        [SerializeField]
        private GameObject _targetPositionGo;

        private BonusContainerGUI _bonusContainerTmp;

        private Vector3 _baseScale = Vector3.zero;

        public void SpawnBonus( MiniGames.AwardEnum bonusType, string countBonus )
        {
            GameObject bonusPrfGO = Instantiate(_bonusContainerPrf.gameObject,Vector3.zero,Quaternion.identity) as GameObject;
            bonusPrfGO.transform.position = gameObject.transform.position;

            // Saved before the start scale is applied, so both scales are relative to the prefab's
            // own scale. For example, prefab 1, start 0.5 and end 1.5 grow the copy from 0.5 to
            // 1.5.
            _baseScale = bonusPrfGO.transform.localScale;
            bonusPrfGO.transform.localScale = bonusPrfGO.transform.localScale * _startScale;

            _bonusContainerTmp = bonusPrfGO.GetComponent<BonusContainerGUI>();
            _bonusContainerTmp.SetBonus(bonusType, countBonus,_color);

            MoveBonus(bonusPrfGO);
        }

        private void MoveBonus(GameObject bonusGO)
        {
            TweenParms tp = new TweenParms();
            // The target position is read once at launch, so moving the target later does not
            // redirect the flight.
            tp.Prop("position", _targetPositionGo.gameObject.transform.position);
            tp.Prop("localScale",_baseScale * _endScale);
            tp.Ease(_easeType);

            HOTween.To(bonusGO.transform,_duration,tp).ApplyCallback(CallbackType.OnComplete, delegate()
                                                                                              {
                                                                                                  
                                                                                              });

            // The destroy delay equals the tween duration, so the copy disappears as it arrives.
            Destroy(_bonusContainerTmp.gameObject,_duration);
        }
    }
}
