/*
 * Draws the ingredient panel. A looping pulse marks each empty ingredient, a done sprite marks
 * each one in stock, and a one-shot pulse greets each added box. Baking sends one pooled box per
 * ingredient from its slot to the cook position. OnStart builds the five looping tweeners and
 * stops them, caches the slot positions and hides the texts and done sprites, so it must run
 * before any model is applied. Each apply redraws from the counts; a null apply only stops the
 * pulses.
 */
using CytaVan.Core.MVC;
using CytaVan.Core;
using Zendanor;
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniGames.Pancakes.Pancake;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using MiniGames.Pancakes.Box;
using PathologicalGames;

namespace MiniGames.Pancakes.Ingredient
{
    /// <summary>
    /// Class represents view for ingredient panel. Controller [IngredientPanelController], Model [IngredientPanelModel]
    /// </summary>
    public class IngredientPanelView : BaseView<IngredientPanelModel>
    {
        [SerializeField]
        private tk2dTextMesh textBerry;
        [SerializeField]
        private tk2dTextMesh textEgg;
        [SerializeField]
        private tk2dTextMesh textFlour;
        [SerializeField]
        private tk2dTextMesh textSyrup;
        [SerializeField]
        private tk2dTextMesh textWater;
        [SerializeField]
        private tk2dSprite spriteEgg;
        [SerializeField]
        private tk2dSprite spriteFlour;
        [SerializeField]
        private tk2dSprite spriteWater;
        [SerializeField]
        private tk2dSprite spriteSyrup;
        [SerializeField]
        private tk2dSprite spriteBerry;

        [SerializeField]
        private tk2dSprite spriteEggDone;
        [SerializeField]
        private tk2dSprite spriteFlourDone;
        [SerializeField]
        private tk2dSprite spriteWaterDone;
        [SerializeField]
        private tk2dSprite spriteSyrupDone;
        [SerializeField]
        private tk2dSprite spriteBerryDone;

        [SerializeField]
        private Transform fabricCookPosition;

        /// <summary>
        /// Local position of fabricCookPosition, read once in OnStart. The bake tweens move boxes
        /// to it in this panel's local space.
        /// </summary>
        private Vector3 fabricPosition;

        [SerializeField]
        private GameControllerPancakes GameController;


        private const float SCALE_HIGHLIGHT = 0.8f;

        private const float ANIMATION_TIME = .3f;
        private const float ANIMATION_HIGHLIGHT_TIME = .18f;

        /// <summary>
        /// Created once in OnStart and afterwards only played or rewound, never rebuilt.
        /// </summary>
        private Tweener spriteEggSequence, spriteFlourSequence, spriteWaterSequence, spriteBerrySequence, spriteSyrupSequence;

        /// <summary>
        /// World positions of the slot icons, taken in OnStart; later moves of the icons are not
        /// picked up.
        /// </summary>
        private Dictionary<IngredientEnum, Vector3> TargetDict;

        private SpawnPool pool = null;

        protected override void OnStart()
        {
            base.OnStart();

            spriteEggSequence = HighLightMissing(IngredientEnum.EGG);
            spriteFlourSequence = HighLightMissing(IngredientEnum.FLOUR);
            spriteWaterSequence = HighLightMissing(IngredientEnum.WATER);
            spriteBerrySequence = HighLightMissing(IngredientEnum.BERRY);
            spriteSyrupSequence = HighLightMissing(IngredientEnum.SYRUP);
            // All five are rewound right after creation, so no pulse shows before the first model
            // apply.
            StopMissingHighLight();

            TargetDict = new Dictionary<IngredientEnum, Vector3>();
            TargetDict.Add(IngredientEnum.EGG, spriteEgg.transform.position);
            TargetDict.Add(IngredientEnum.WATER, spriteWater.transform.position);
            TargetDict.Add(IngredientEnum.FLOUR, spriteFlour.transform.position);
            TargetDict.Add(IngredientEnum.SYRUP, spriteSyrup.transform.position);
            TargetDict.Add(IngredientEnum.BERRY, spriteBerry.transform.position);

            // Texts and done sprites start hidden; the done sprites reappear through
            // PrepareSpriteDone.
            textBerry.gameObject.SetActive(false);
            textEgg.gameObject.SetActive(false);
            textFlour.gameObject.SetActive(false);
            textSyrup.gameObject.SetActive(false);
            textWater.gameObject.SetActive(false);

            spriteBerryDone.gameObject.SetActive(false);
            spriteEggDone.gameObject.SetActive(false);
            spriteFlourDone.gameObject.SetActive(false);
            spriteSyrupDone.gameObject.SetActive(false);
            spriteWaterDone.gameObject.SetActive(false);

            fabricPosition = fabricCookPosition.localPosition;
        }

        private void OnDestory()
        {
            StopAllCoroutines();
        }

        protected override void OnApplyModel(IngredientPanelModel model)
        {
            // A null model only stops the pulses; the done sprites keep their current state.
            if (model == null)
            {
                StopMissingHighLight();
                return;
            }

            // Done sprites follow the stock: hidden at zero, and shown after a short delay once
            // the count is positive.
            PrepareSpriteDone(model.CountEgg, spriteEggDone.gameObject);
            PrepareSpriteDone(model.CountFlour, spriteFlourDone.gameObject);
            PrepareSpriteDone(model.CountWater, spriteWaterDone.gameObject);
            PrepareSpriteDone(model.CountBerry, spriteBerryDone.gameObject);
            PrepareSpriteDone(model.CountSyrup, spriteSyrupDone.gameObject);

            // Each empty ingredient pulses, and each stocked one is rewound to rest.
            StartHighLightMissing(model.CountEgg == 0, IngredientEnum.EGG);
            StartHighLightMissing(model.CountFlour == 0, IngredientEnum.FLOUR);
            StartHighLightMissing(model.CountWater == 0, IngredientEnum.WATER);
            StartHighLightMissing(model.CountBerry == 0, IngredientEnum.BERRY);
            StartHighLightMissing(model.CountSyrup == 0, IngredientEnum.SYRUP);


            // The game controller's missing-ingredient marker is reset to MIXER on every apply,
            // whatever the counts.
            GameController.MissingIngridient = IngredientEnum.MIXER;
            
        }

        /// <summary>
        /// Rewinding moves each tweener back to its start and pauses it, so the icons return to
        /// their resting scale. Any exception, for instance when this is called before OnStart
        /// created the tweeners, is only logged, and the rewinds after it are skipped.
        /// </summary>
        public void StopMissingHighLight()
        {
            try
            {
                spriteEggSequence.Rewind();
                spriteFlourSequence.Rewind();
                spriteWaterSequence.Rewind();
                spriteBerrySequence.Rewind();
                spriteSyrupSequence.Rewind();
            }
            catch (Exception e)
            {
                Debug.LogWarning("StopMissingHighLight failed " + e.ToString());
            }
        }

        /// <summary>
        /// Method destinated to start or stop the animation of a missing ingredient sprite in panel
        /// </summary>
        /// <param name="start">Parameter that defines whether the animation should play or not</param>
        /// <param name="ingredient">Ingredient that we should animate at the moment</param>
        /// <returns>Returns <b>True</b><i>if animation plays,</i> <b>False</b> <i>otherwise</i></returns>
        private bool StartHighLightMissing(bool start, IngredientEnum ingredient)
        {
            // Maps the ingredient to its own looping tweener.
            Tweener spriteSequence = null;

            switch (ingredient)
            {
                case IngredientEnum.EGG:
                    spriteSequence = spriteEggSequence;
                    break;
                case IngredientEnum.WATER:
                    spriteSequence = spriteWaterSequence;
                    break;
                case IngredientEnum.FLOUR:
                    spriteSequence = spriteFlourSequence;
                    break;
                case IngredientEnum.BERRY:
                    spriteSequence = spriteBerrySequence;
                    break;
                case IngredientEnum.SYRUP:
                    spriteSequence = spriteSyrupSequence;
                    break;
            }
            if (start)
            {
                // Plays only when paused, so an apply during a running pulse does not restart it.
                if(spriteSequence.isPaused)
                {
                    spriteSequence.Play();
                }
                return true;
            }
            else
            {
                // Rewinding returns the icon to rest and pauses the pulse.
                spriteSequence.Rewind();
                return false;
            }
        }

        #region Baking
        public void AnimateIngredientsForBake(PancakeEnum pancake, float time)
        {
            // One box flies per ingredient, matching the one of each that CanBakeCake consumed.
            List<IngredientEnum> ings = new List<IngredientEnum>();
            ings.Add(IngredientEnum.EGG);
            ings.Add(IngredientEnum.WATER);
            ings.Add(IngredientEnum.FLOUR);
            ings.Add(IngredientEnum.BERRY);
            ings.Add(IngredientEnum.SYRUP);
            // Looked up lazily from the same pool the board uses.
            if (pool == null)
                PoolManager.Pools.TryGetValue("pool_ingredients", out pool);
            List<Vector3> positions = GetPositionsOfIngredients(ings);
            int count = positions.Count;
            for (int i = 0; i < count; i++)
            {
                // Each box spawns on its slot, flies linearly to the cook position over the given
                // time and is despawned on arrival.
                Transform t = InitCell(pool, ings[i], positions[i]); // ставит ингридиенты
                                                                     // anim
                HOTween.To(t, time, "localPosition", fabricPosition, false, EaseType.Linear, 0f).ApplyCallback(CallbackType.OnComplete, delegate ()
                {
                    pool.Despawn(t);
                });
            }

            // все ингридиенты к фабрике
        }

        /// <summary>
        /// The result keeps the order of ings, because the caller indexes both lists in step.
        /// </summary>
        private List<Vector3> GetPositionsOfIngredients(List<IngredientEnum> ings)
        {
            List<Vector3> rp = new List<Vector3>(ings.Count);
            foreach (IngredientEnum ing in ings)
            {
                Vector3 temp = GetHomeForIngredient(ing);
                rp.Add(temp);
            }
            return rp;
        }

        private Vector3 GetHomeForIngredient(IngredientEnum i)
        {
            // An ingredient without a slot, such as MIXER, comes back as Vector3.zero.
            Vector3 pos = Vector3.zero;
            TargetDict.TryGetValue(i, out pos);
            return pos;
        }

        /// <summary>
        /// Инициализирует кубик
        /// </summary>
        /// <param name="pool"></param>
        /// <param name="ing"></param>
        /// <param name="pos"></param>
        private Transform InitCell(SpawnPool pool, IngredientEnum ing, Vector3 pos)
        {
            // Spawned under the panel at the slot's world position.
            Transform t = pool.Spawn("Ingredient");
            t.parent = transform;
            t.position = pos;
            // Multiplies whatever scale the spawned box has, so a box at unit scale ends at 0.9.
            t.localScale *= 0.9f; // standard scale reduction
            // Grid (0, 0) makes BoxView skip its depth reset, so the box keeps the depth it got
            // from the slot position.
            BoxModel model = new BoxModel(ing, 0, 0);
            BoxController controller = t.GetComponent<BoxController>();
            controller.SetModel(model, true);
            return t;
        }

        /// <summary>
        /// Метод выделения обьекта ингридиента на панели при добавлении
        /// </summary>
        /// <param name="ing">Ингридиент</param>
        public void HighLightAdded(IngredientEnum ing)
        {
            // The missing pulse is stopped first, since the ingredient has just gained stock.
            StartHighLightMissing(false, ing);
            Transform t = null;
            Transform s = null;
            switch (ing)
            {
                case IngredientEnum.EGG: 
                    t = spriteEgg.transform;
                    s = spriteEggDone.transform;
                    break;
                case IngredientEnum.WATER: 
                    t = spriteWater.transform;
                    s = spriteWaterDone.transform;
                    break;
                case IngredientEnum.FLOUR: 
                    t = spriteFlour.transform;
                    s = spriteFlourDone.transform;
                    break;
                case IngredientEnum.SYRUP: 
                    t = spriteSyrup.transform;
                    s = spriteSyrupDone.transform;
                    break;
                case IngredientEnum.BERRY: // клубника
                    t = spriteBerry.transform;
                    s = spriteBerryDone.transform;
                    break;
            }
            // The icon and the done sprite get the same one-shot pulse.
            ScaleUpTweener(t);
            ScaleUpTweener(s);
        }

        /// <summary>
        /// Returns the looping tweener for the ingredient's icon, or null for an ingredient without
        /// an icon.
        /// </summary>
        private Tweener HighLightMissing(IngredientEnum ing)
        {
            Transform t = null;
            switch (ing)
            {
                case IngredientEnum.EGG: t = spriteEgg.transform; break;
                case IngredientEnum.WATER: t = spriteWater.transform; break;
                case IngredientEnum.FLOUR: t = spriteFlour.transform; break;
                case IngredientEnum.SYRUP: t = spriteSyrup.transform; break;
                case IngredientEnum.BERRY: t = spriteBerry.transform; break;
            }
            Tweener p = null;
            if (t != null)
            {
                p = ScaleUpTweener(t, true);
            }
            return p;
        }

        /// <summary>
        /// Обьект с анимацией вновь созданного ингридиента
        /// </summary>
        /// <param name="t">Трансформ обьекта</param>
        /// <param name="repeat">Повторять ли анимацию</param>
        /// <returns></returns>
        private Tweener ScaleUpTweener(Transform t, bool repeat = false) // обьект с анимацией вновь созданного ингридиента
        {
            // The scale is reset to one first, so every pulse starts from the same size.
            t.localScale = Vector3.one;
            // Looping pulses use size 0.8 over 0.3 s; one-shot pulses use 1.5 over 0.18 s.
            Tweener p = CommonGUIUtils.PulseTransform(t, null, true, repeat ? SCALE_HIGHLIGHT : 1.5f, repeat ? ANIMATION_TIME : ANIMATION_HIGHLIGHT_TIME, repeat);
            if (!repeat)
            {
                // One-shot pulses snap back to unit scale when done; looping ones are stopped
                // through Rewind instead.
                p.ApplyCallback(CallbackType.OnComplete, delegate()
                {
                    t.localScale = Vector3.one;
                });
            }
            return p;
        }

        void PrepareSpriteDone(int count, GameObject spriteDone)
        {
            // Zero or below hides the sprite at once.
            if (count <= 0)
            {
                spriteDone.SetActive(false);
            }
            else
            {
                // The sprite is shown only when hidden, after ANIMATION_HIGHLIGHT_TIME, so it
                // appears as the one-shot pulse ends. An already shown sprite is not rescheduled.
                if (!spriteDone.activeSelf)
                {
                    StartCoroutine(GameUtils.Waiting(ANIMATION_HIGHLIGHT_TIME, delegate ()
                    {
                        spriteDone.SetActive(true);
                    }));
                }
            }
        }
        #endregion
    }
}
