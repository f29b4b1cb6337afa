/*
 * Two trigger handlers on the balloon's colliders. BalloonController turns an obstacle contact
 * into a bump vector for GameControllerBR, unless the character is invulnerable, and passes a
 * bonus contact to the item's own MapItemBR.OnTrigger. BalloonObstaclesHelper starts the lift
 * button's animation when an obstacle enters its trigger. Both find their collaborators once in
 * Start.
 */
using MiniGames.BalloonRush.Map;
using UnityEngine;

namespace MiniGames.BalloonRush
{
    /// <summary>
    /// Класс вызывается из скрипта "Border.cs" и "RandGen.cs"
    /// проверяет ключи убиения(Border) и бонусы
    /// </summary>
    public class BalloonController : MonoBehaviour
    {
        /// <summary>
        /// Скрипт для передачи сообщения
        /// </summary>
        static GameControllerBR GameController;
        static CharecterController _characterController;
        void Start()
        {

            if (_characterController == null)
            {
                _characterController = FindObjectOfType<CharecterController>();
            }
            if (GameController == null)
            {
                GameController = FindObjectOfType<GameControllerBR>();
            }
        }

        /// <summary>
        /// Провекраем бонусы на вождение,
        /// вычисляем дистанцию между шариком и препятсвием,
        /// после чего отправляем этот вектор в GameController 
        /// для изменения ДОлжности
        /// </summary>
        /// <param name="other">Триггер бонуса</param>
        void OnTriggerEnter(Collider other)
        {

            // An obstacle counts whether MapObstacle sits on the collider's own object or on its
            // direct parent.
            if (other.gameObject.GetComponent<MapObstacle>() != null
                || (other.gameObject.transform.parent != null && other.gameObject.transform.parent.GetComponent<MapObstacle>() != null))
            {
                // While the view reports invulnerable, obstacle contacts are ignored entirely and
                // no bump is sent.
                if(!_characterController.CharacterModel.Vulnarable)
                {
                    return;
                }
                // Half the vector from balloon to obstacle; e.g. obstacle at (4,2,0) and balloon
                // at (2,1,0) give (1,0.5,0).
                var bumpForce = (other.transform.position - transform.position) / 2;
                GameController.OnBump(  bumpForce );
            }
            else
                if (other.gameObject.GetComponent<MapRandomBonusBR>() != null || other.gameObject.GetComponent<MapBonusAssistant>() != null)
                {
                    // Both bonus kinds are handled through the same MapItemBR component, which
                    // performs the pickup.
                    other.gameObject.GetComponent<MapItemBR>().OnTrigger();
                }
        }
    }

    /// <summary>
    /// Класс отвечает за коррекцию взаимодействия с визуальной составлящей игры
    /// выполняется вступительная анимация
    /// </summary>
    public class BalloonObstaclesHelper : MonoBehaviour
    {
        LiftButtonScript liftButton;
        void Start()
        {
            liftButton = FindObjectOfType<LiftButtonScript>();
        }

        void OnTriggerEnter(Collider other)
        {

            // Unlike BalloonController, only the collider's parent is checked for MapObstacle
            // here.
            if (other != null && other.transform.parent != null && other.transform.parent.GetComponent<MapObstacle>() != null)
            {
                liftButton.LaunchAnimation();
            }
        }

    }
}
