/*
 * Picks the kind of prize a reward box gives, then builds that prize's value. ChooseAwardForType
 * applies fixed progress rules first and otherwise makes a weighted draw. The weights come from a
 * MainGameBoxAwards table in the scene, with prizes that cannot apply right now zeroed out.
 * GenerateAward turns the chosen kind into an AwardContainer holding either an int amount or an
 * int[] pair of ids. Both read shared player and motivation state through singletons, and callers
 * advance and reset the garment-less box counter through the two public counter methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CytaVan.Core;
using Zendanor.Debugging;
using Zendanor.Tools;
using Zendanor.Data;

namespace Zendanor.Award
{
    public class AwardGenerator
    {
        /// <summary>
        /// Weighted prize table taken from the scene's MainGameBoxAwards; each entry pairs an award
        /// kind with its base weight, and an entry's position is the index a weighted draw returns.
        /// </summary>
        private RewardAndProbability[] _baseRewardAndProbabilityMainGame;
        /// <summary>
        /// Number of garment-less boxes after which ChooseAwardForType forces
        /// GARMENT_FOR_TARGET_DOLL; it is set to 2 in the constructor.
        /// </summary>
        private int _borderAwardsWithoutGarments;

        /// <summary>
        /// Kind of box being opened; NONE makes ChooseAwardForType return MainGameAwardEnum.NONE.
        /// </summary>
        public enum BoxAwardType
        {
            NONE,
            MAIN_GAME,
            MINIGAME
        }

        public AwardGenerator()
        {
            // Looks the table up in the loaded scene, so the generator must be created while a
            // MainGameBoxAwards component is active; otherwise the table stays null and only the
            // warning from CheckProbabilityMainGame reports it.
            MainGameBoxAwards boxAwards = GameObject.FindObjectOfType<MainGameBoxAwards>();
             if (boxAwards != null)
            {
                _baseRewardAndProbabilityMainGame = boxAwards.RewardAndProbability;
            }

            _borderAwardsWithoutGarments = 2;

            CheckProbabilityMainGame();
        }

        /// <summary>
        /// Sets the shared garment-less box counter back to zero so the forced-garment rule starts
        /// counting again.
        /// </summary>
        public void ResetCountAwardsWithoutGarments()
        {
            MonoSingleton<InsideDataController>.Instance.insideDataModel.GetCommonMotivationInfo().countAwardsWithoutGarments = 0;
        }

        /// <summary>
        /// Adds one to the same counter; once it reaches _borderAwardsWithoutGarments, the next
        /// main-game box is forced to a garment if the active doll has one available.
        /// </summary>
        public void UpdateCountAwardsWithoutGarments()
        {
            MonoSingleton<InsideDataController>.Instance.insideDataModel.GetCommonMotivationInfo().countAwardsWithoutGarments += 1;
        }

        public MainGameAwardEnum ChooseAwardForType(BoxAwardType type)
        {
            int choosedNum = -1;

            // Award kinds in the same order as the table, so an index from the weighted draw maps
            // straight to an award.
            MainGameAwardEnum[] rewards = new MainGameAwardEnum[_baseRewardAndProbabilityMainGame.Length];
            for (int i = 0; i < _baseRewardAndProbabilityMainGame.Length; i++)
            {
                rewards[i] = _baseRewardAndProbabilityMainGame[i].award;
            }

            if (type == BoxAwardType.MAIN_GAME)
            {
                CheckProbabilityMainGame();
                // Rules are checked in order and the first match wins. Example with the border of
                // 2: after two garment-less boxes, if the active doll has at least one available
                // garment, the box is a garment for that doll even on an early chest, because this
                // rule comes before the chest-count rules.
                if ((MonoSingleton<InsideDataController>.Instance.insideDataModel.GetCommonMotivationInfo().countAwardsWithoutGarments >= _borderAwardsWithoutGarments) && 
                    (MonoSingleton<GarmentSeller>.Instance.GetAvailableGarmentsFromDollId(MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveDollId()).Count > 0))
                {
                    return MainGameAwardEnum.GARMENT_FOR_TARGET_DOLL;
                } 
                else if (MonoSingleton<InsideDataController>.Instance.insideDataModel.GetCountTotalOpenChests() == 0 &&
                    MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetPurchasedDollsId().Count == 1)
                {
                    // The very first chest (none opened yet) gives a new doll while the player
                    // owns exactly one doll.
                    return MainGameAwardEnum.DOLL;
                } 
                else if (MonoSingleton<InsideDataController>.Instance.insideDataModel.GetCountTotalOpenChests() <= 1) {

                    // Otherwise the first two chests (0 or 1 opened) give coins, and GenerateAward
                    // pays 500 for the first and 100 for the second. Example: a player who already
                    // owns two dolls gets 500 coins from their first chest here instead of a doll.
                    return MainGameAwardEnum.COOKIES;
                }
                else
                {
                    // Only later chests use the weighted draw, with the weights adjusted for the
                    // player's current state.
                    choosedNum = GameUtils.GetNumInProbability(CalculateCurrentProbabilitiesForMainGame(_baseRewardAndProbabilityMainGame));
                    return rewards[choosedNum];
                }

            }
            else
            if (type == BoxAwardType.MINIGAME)
            {
                // Minigame boxes skip the progress rules and draw straight from the same adjusted
                // main-game weights.
                CheckProbabilityMainGame();
                choosedNum = GameUtils.GetNumInProbability(CalculateCurrentProbabilitiesForMainGame(_baseRewardAndProbabilityMainGame));
                return rewards[choosedNum];
            }

            // Reached only for BoxAwardType.NONE.
            return MainGameAwardEnum.NONE;
        }

        public AwardContainer GenerateAward(MainGameAwardEnum awardType)
        {
            // Starts as a boxed int -1, so an award kind without a case still produces a container
            // holding -1 typed as Int32.
            object awardValue = -1;

            switch (awardType)
            { 
                case MainGameAwardEnum.COOKIES:
                    // Matches the coin rule in ChooseAwardForType: 500 when no chest has been
                    // opened, 100 when one has, and after that a weighted 50, 100 or 150.
                    if (MonoSingleton<InsideDataController>.Instance.insideDataModel.GetCountTotalOpenChests() == 0)
                    {
                        awardValue = 500;
                    }
                    else 
                    if (MonoSingleton<InsideDataController>.Instance.insideDataModel.GetCountTotalOpenChests() == 1)
                    {
                        awardValue = 100;
                    }
                    else
                    {
                        awardValue = GetRandomCookies();
                    }
                    break;

                case MainGameAwardEnum.CRYSTALS:
                    awardValue = GetRandomGems();
                    break;

                case MainGameAwardEnum.LIFE:
                    awardValue = GetRandomLifes();
                    break;

                case MainGameAwardEnum.DOLL:
                    awardValue = GetNewRandomDoll();
                    break;

                case MainGameAwardEnum.GARMENT_FOR_BUYED_DOLL:
                    // Garment awards store an int[] of {doll id, garment id}; the garment id is -1
                    // when that doll has no available garments.
                    int idOwnedDoll = GetOwnedRandomDoll();
                    int idOwnedGarment = GetIdGarmentForTask((MonoSingleton<GarmentSeller>.Instance.GetAvailableGarmentsFromDollId(idOwnedDoll)));
                    awardValue = new int[] { idOwnedDoll, idOwnedGarment };
                    break;

                case MainGameAwardEnum.GARMENT_FOR_NON_BUYED_DOLL:
                    // The doll here is the one DollSeller reports as next unpurchased, the same
                    // source the DOLL award uses.
                    int idNewDoll = GetNewRandomDoll();
                    int idNewGarment = GetIdGarmentForTask((MonoSingleton<GarmentSeller>.Instance.GetAvailableGarmentsFromDollId(idNewDoll)));
                    awardValue = new int[] { idNewDoll, idNewGarment };
                    break;

                case MainGameAwardEnum.GARMENT_FOR_TARGET_DOLL:
                    // Targets the active doll, which is the kind forced by the garment-less
                    // counter rule.
                    int idTargetDoll = MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveDollId();
                    int idTargetGarment = GetIdGarmentForTask((MonoSingleton<GarmentSeller>.Instance.GetAvailableGarmentsFromDollId(idTargetDoll)));
                    awardValue = new int[] { idTargetDoll, idTargetGarment };
                    break;

                case MainGameAwardEnum.PUZZLE_ELEMENT:
                    // Stores the {puzzle id, element id} pair from GetRandomPuzzle.
                    awardValue = GetRandomPuzzle();
                    break;

                case MainGameAwardEnum.MINIGAMEBONUS:
                    int countMG = MonoSingleton<MiniGamesController>.Instance.Count;
                    awardValue = UnityEngine.Random.Range(0, (countMG - 1));
                    break;

                default: 
                    Debug.LogWarning("AwardGenerator :: GenerateAward unsupported award type " + awardType);
                    break;
            }
            // The container records the runtime type of the value (Int32 or Int32[]) so readers
            // can tell amounts from id pairs.
            AwardContainer currentAward = new AwardContainer(awardType, awardValue, awardValue.GetType());

            return currentAward;
        }

        /// <summary>
        /// Returns a fresh weight array parallel to the table and leaves the serialized
        /// probabilities untouched; only LIFE, PUZZLE_ELEMENT and GARMENT_FOR_TARGET_DOLL are
        /// changed here, and only to 0.
        /// </summary>
        private float[] CalculateCurrentProbabilitiesForMainGame(RewardAndProbability[] rewardAndProbability)
        {
            float[] baseProbabilities = new float[rewardAndProbability.Length];

            for (int i = 0; i < rewardAndProbability.Length; i++)
            {
                baseProbabilities[i] = rewardAndProbability[i].probability;

                switch (rewardAndProbability[i].award)
                {
                    case MainGameAwardEnum.LIFE:
                        // LIFE drops out of the draw once the player holds 10 or more lives.
                        if (!CheckLife())
                        {
                            baseProbabilities[i] = 0;
                        }
                        break;

                    case MainGameAwardEnum.GARMENT_FOR_NON_BUYED_DOLL:
                        break;

                    case MainGameAwardEnum.GARMENT_FOR_BUYED_DOLL:
                        break;

                    case MainGameAwardEnum.PUZZLE_ELEMENT:
                        // PUZZLE_ELEMENT drops out when no active puzzle has an active element.
                        if (!CheckPuzzleElement() || GetRandomPuzzle() == null)
                        {
                            baseProbabilities[i] = 0;
                        }
                        break;

                    case MainGameAwardEnum.DOLL:
                        break;
                    case MainGameAwardEnum.GARMENT_FOR_TARGET_DOLL:
                        // A target-doll garment drops out when the active doll has no available
                        // garment, the same test the forced rule in ChooseAwardForType uses.
                        if (MonoSingleton<GarmentSeller>.Instance.GetAvailableGarmentsFromDollId(
                                    MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveDollId()).Count <= 0)
                            {
                                baseProbabilities[i] = 0;
                            }
                        break;
                }
            }
            return baseProbabilities;
        }

        private float[] CalculateCurrentProbabilitiesForMiniGames(RewardAndProbability[] rewardAndProbability)
        {
            float[] baseProbabilities = new float[rewardAndProbability.Length];

            for (int i = 0; i < rewardAndProbability.Length; i++)
            {
                baseProbabilities[i] = rewardAndProbability[i].probability;

                switch (rewardAndProbability[i].award)
                {
                    case MainGameAwardEnum.LIFE:
                        if (!CheckLife())
                        {
                            baseProbabilities[i] = 0;
                        }
                        break;

                    case MainGameAwardEnum.GARMENT_FOR_NON_BUYED_DOLL:
                        baseProbabilities[i] = 0;
                        break;

                    case MainGameAwardEnum.GARMENT_FOR_BUYED_DOLL:
                        baseProbabilities[i] = 0;
                        break;

                    case MainGameAwardEnum.PUZZLE_ELEMENT:
                        baseProbabilities[i] = 0;
                        break;

                    case MainGameAwardEnum.DOLL:
                        baseProbabilities[i] = 0;
                        break;
                }
            }
            return baseProbabilities;
        }

        /// <summary>
        /// Warns when the scene had no MainGameBoxAwards; it is called from the constructor and
        /// before each draw.
        /// </summary>
        private void CheckProbabilityMainGame()
        {
            if (_baseRewardAndProbabilityMainGame == null)
            {
                MonoLog.LogWarning(MonoLog.Channel.All, "InsideDataController : BoxAwardGenerator :: baseProbabilityMainGame in Null");
            }
        }

        /// <summary>
        /// True while the player has fewer than 10 lives, which keeps LIFE in the draw.
        /// </summary>
        private bool CheckLife()
        {
            return MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetLifes() < 10;
        }

        private bool CheckGarmentNonPurchasedDoll()
        {
            List<Doll> nonPurchasedDolls = MonoSingleton<DollManager>.Instance.GetActiveDolls().FindAll(
                delegate (Doll doll) { return !MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetPurchasedDollsId().Exists(delegate(int id) { return (id == doll.id); }); }
                );

            List<Garment> available = new List<Garment>();
            foreach (Doll doll in nonPurchasedDolls)
            {
                available.AddRange(MonoSingleton<GarmentSeller>.Instance.GetGarmentsFromDollId(doll.id));
            }

            return (available.Count > 0);
        }

        private bool CheckGarmentPurchasedDoll()
        {
            List<int> lockedDollIds = MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetPurchasedDollsId();
            List<Garment> garments = new List<Garment>();
            foreach (int id in lockedDollIds)
            {
                garments.AddRange(MonoSingleton<GarmentSeller>.Instance.GetGarmentsFromDollId(id));
            }

            bool check = (garments.Count > 0);

            return check;
        }

        private bool CheckPuzzleElement()
        {
            if (MonoSingleton<InsideDataController>.Instance.PuzzleManager == null)
            {
                return false;
            }

            return (MonoSingleton<InsideDataController>.Instance.PuzzleManager.GetActivePuzzlesList().Count > 0);
        }

        private bool CheckDollForBuy()
        {
            return (MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetPurchasedDollsId().Count != MonoSingleton<DollManager>.Instance.GetActiveDolls().Count);
        }

        /// <summary>
        /// Chooses a slot first, then the cheapest garment in that slot. Every call in this class
        /// uses the default random slot choice. Returns -1 for a null or empty list or when no slot
        /// is chosen. Example: from {dress priced 30, shoes 20, shoes 10}, if the shoes slot is
        /// drawn the result is the id of the shoes priced 10.
        /// </summary>
        public int GetIdGarmentForTask(List<Garment> garments, bool isDataDepend = false)
        {
            if (garments != null && garments.Count > 0)
            {
                int slot = -1;
                if (isDataDepend)
                {
                    slot = GetGarmentsSlotFromDataDepend(garments);
                }
                else
                {
                    slot = GetRandomGarmentsSlot(garments);
                }

                if (slot > -1)
                {
                    // FindAll builds a new list, so the in-place sort in GetMostLowCostGarmentID
                    // does not reorder the caller's list.
                    garments = garments.FindAll(delegate (Garment g) { return (g.slot == slot); });

                    int garmentId = GetMostLowCostGarmentID(garments);

                    return garmentId;
                }
                return -1;
            }

            return -1;
        }

        /// <summary>
        /// Weights are listed as dress, headdress, shoes, each 0 when the list has no garment in
        /// that slot. The drawn index is compared with Garment.slot as a slot value, so this order
        /// has to match the numeric GarmentSlot values. Example: a doll with only headdress and
        /// shoes gets {0, 0.35, 0.35}.
        /// </summary>
        private int GetRandomGarmentsSlot(List<Garment> garments)
        {
            List<float> probabilitiesForGarment = new List<float>();
            if (garments != null)
            {
                if (garments.Exists(delegate (Garment g) { return (g.slot == (int)GarmentSlot.DRESS); }))
                {
                    probabilitiesForGarment.Add(0.3f); // Dress
                }
                else
                {
                    probabilitiesForGarment.Add(0);
                }

                if (garments.Exists(delegate (Garment g) { return (g.slot == (int)GarmentSlot.HEADDRESS); }))
                {
                    probabilitiesForGarment.Add(0.35f); // Headdress
                }
                else
                {
                    probabilitiesForGarment.Add(0);
                }

                if (garments.Exists(delegate (Garment g) { return (g.slot == (int)GarmentSlot.SHOES); }))
                {
                    probabilitiesForGarment.Add(0.35f); // Shoes
                }
                else
                {
                    probabilitiesForGarment.Add(0);
                }
            }

            return GameUtils.GetNumInProbability(probabilitiesForGarment.ToArray());
        }

        //  структурные данные
        // используемые при выборе слота
        private int GetGarmentsSlotFromDataDepend(List<Garment> garments)
        {
            // Same weights as GetRandomGarmentsSlot, except that slots already recorded in the
            // doll's processedGarmentSlotsForTask get weight 0 and are kept as fallbacks, so
            // repeated calls cycle through the slots. Example for a doll with all three slots:
            // dress is drawn first, then only headdress or shoes can come up, and the third pick
            // fills the record to 3 and clears it.
            int slot = -1;
            List<float> probabilitiesForGarment = new List<float>();
            List<int> slotsSuggest = new List<int>();
            if (garments != null && garments.Count > 0)
            {
                // Motivation data is read for the doll of the first garment, so every garment
                // passed in is expected to belong to that one doll.
                DollMotivationInfo data = MonoSingleton<InsideDataController>.Instance.insideDataModel.GetDollMotivationInfo(garments[0].idDoll);
                if (garments.Exists(delegate (Garment g) { return (g.slot == (int)GarmentSlot.DRESS); }))
                {
                    if (!data.processedGarmentSlotsForTask.Contains((int)GarmentSlot.DRESS))
                    {
                        probabilitiesForGarment.Add(0.3f); //  Dress
                    }
                    else
                    {
                        probabilitiesForGarment.Add(0);
                        slotsSuggest.Add((int)GarmentSlot.DRESS);
                    }
                }
                else
                {
                    probabilitiesForGarment.Add(0);
                }

                if (garments.Exists(delegate (Garment g) { return (g.slot == (int)GarmentSlot.HEADDRESS); }))
                {
                    if (!data.processedGarmentSlotsForTask.Contains((int)GarmentSlot.HEADDRESS))
                    {
                        probabilitiesForGarment.Add(0.35f); // Headdress
                    }
                    else
                    {

                        probabilitiesForGarment.Add(0);
                        slotsSuggest.Add((int)GarmentSlot.HEADDRESS);
                    }
                }
                else
                {
                    probabilitiesForGarment.Add(0);
                }

                if (garments.Exists(delegate (Garment g) { return (g.slot == (int)GarmentSlot.SHOES); }))
                {
                    if (!data.processedGarmentSlotsForTask.Contains((int)GarmentSlot.SHOES))
                    {
                        probabilitiesForGarment.Add(0.35f); // Shoes
                    }
                    else
                    {
                        probabilitiesForGarment.Add(0);
                        slotsSuggest.Add((int)GarmentSlot.SHOES);
                    }
                }
                else
                {
                    probabilitiesForGarment.Add(0);
                }

                slot = GameUtils.GetNumInProbability(probabilitiesForGarment.ToArray());

                if (slot == -1)
                {
                    if (slotsSuggest.Count > 0)
                    {
                        // если вдруг все уже выпадали, 
                        //то даем любой из них случайно
                        slot = slotsSuggest[UnityEngine.Random.Range(0, slotsSuggest.Count)];
                    }
                }
                else
                {
                    // Records the chosen slot; clearing at 3 starts a new cycle once all three
                    // slots have been given.
                    data.processedGarmentSlotsForTask.Add(slot);
                    if (data.processedGarmentSlotsForTask.Count >= 3)
                    {
                        data.processedGarmentSlotsForTask.Clear();
                    }
                }
            }

            return slot;
        }

        private int GetRandomGarmentImportance(List<Garment> garments)
        {
            List<float> probabilitiesForGarment = new List<float>();
            if (garments != null)
            {
                if (garments.Exists(delegate (Garment g) { return (g.importance == (int)GarmentImportance.VERY_RARELY); }))
                {
                    probabilitiesForGarment.Add(0.5f);     // Very rarely
                }
                else
                {
                    probabilitiesForGarment.Add(0);
                }

                if (garments.Exists(delegate (Garment g) { return (g.importance == (int)GarmentImportance.RARELY); }))
                {
                    probabilitiesForGarment.Add(0.25f); // Rarely
                }
                else
                {
                    probabilitiesForGarment.Add(0);
                }

                if (garments.Exists(delegate (Garment g) { return (g.importance == (int)GarmentImportance.OFTEN); }))
                {
                    probabilitiesForGarment.Add(0.15f); // Often
                }
                else
                {
                    probabilitiesForGarment.Add(0);
                }

                if (garments.Exists(delegate (Garment g) { return (g.importance == (int)GarmentImportance.VERY_OFTEN); }))
                {
                    probabilitiesForGarment.Add(0.1f); // Very Often
                }
                else
                {
                    probabilitiesForGarment.Add(0);
                }
            }

            int type = GameUtils.GetNumInProbability(probabilitiesForGarment.ToArray());

            if (type > -1) {
                return type + 1;
            }
            else
            {
                return type;
            }
        }

        private int GetMostExpensiveGarmentID(List<Garment> garments)
        {
            if (garments != null && garments.Count > 0)
            {
                garments.Sort((x, y) => x.price.CompareTo(y.price));
                return garments[garments.Count - 1].id;
            }

            return -1;
        }

        private int GetMostLowCostGarmentID(List<Garment> garments)
        {
            if (garments != null && garments.Count > 0)
            {
                // Sorts the passed list by ascending price in place and returns the first id; for
                // equal prices the result depends on the order List.Sort leaves.
                garments.Sort((x, y) => x.price.CompareTo(y.price));
                return garments[0].id;
            }

            return -1;
        }

        private int GetNewRandomDoll() {
            // Returns whatever DollSeller gives as the next unpurchased doll id.
            return MonoSingleton<DollSeller>.Instance.GetNextUnpurchasedDoll();
        }

        private int GetOwnedRandomDoll()
        {
            // Picks uniformly among owned doll ids; the int overload of Random.Range excludes its
            // upper bound, so every index from 0 to Count - 1 can come up.
            List<int> allOwnedDolls = MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetPurchasedDollsId();

            return allOwnedDolls[UnityEngine.Random.Range(0, allOwnedDolls.Count)];
        }

        private int[] GetRandomPuzzle()
        {
            // Takes the first active puzzle that still has active elements and returns its first
            // element; returns null when no active puzzle has any.
            List<PuzzleController> activePuzzles = MonoSingleton<InsideDataController>.Instance.PuzzleManager.GetActivePuzzlesList();
            foreach (PuzzleController puzzle in activePuzzles)
            {
                if (puzzle != null && puzzle.ActiveElements.Count > 0)
                {
                    return new int[2] { puzzle.Id, puzzle.ActiveElements[0].id };
                }
            }
            return null;
        }

        private int GetRandomCookies()
        {
            // Weighted pick: 50 coins at 0.25, 100 at 0.4 and 150 at 0.35. A -1 index from the
            // draw falls back to the first entry, 50.
            int[] cookies = { 50,  100,  150 };
            float[] probCookies = { 0.25f, 0.4f, 0.35f };
            int choosedCookiesIndex = GameUtils.GetNumInProbability(probCookies);

            return cookies[(Mathf.Max(choosedCookiesIndex, 0))];
        }

        private int GetRandomGems()
        {
            //              1,    2,     5,    7,    10
            int[] gems = {  1,    2,     5,    7,    10};
            // Each weight lines up with the gem amount at the same index. The drawn index is
            // clamped into the gems range, so -1 gives 1 gem and any index past the last amount
            // gives 10.
            float[] probGems = { 0.5f, 0.4f, 0.07f, 0.01f, 0.01f, 0.01f };
            int choosedGemsIndex = GameUtils.GetNumInProbability(probGems);

            return gems[(Mathf.Clamp(choosedGemsIndex, 0, gems.Length - 1))];
        }

        private int GetRandomLifes()
        {
            // Life awards always grant exactly one life.
            return 1;
        }
    }
}
