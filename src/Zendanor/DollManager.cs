/*
 * A singleton front end for DollManagerModel. It forwards doll and pet lookups, filters out
 * coming-soon dolls and loads doll and pet prefabs from Resources under Prefabs/Factory. The model
 * loads a resource, so it is built in OnCreate (the engine allows no resource load in a component
 * constructor), before Init; Instance runs OnCreate before it hands the object out.
 */
using UnityEngine;

using System.Collections.Generic;
using System;
using CytaVan.Core;
using Zendanor.Data;


namespace Zendanor {
    public class DollManager : MonoSingleton<DollManager> {


        private DollManagerModel _dollManagerModel;

        protected  override void OnCreate()
        {
            base.OnCreate();
            _dollManagerModel = new DollManagerModel();
            Init();
        }
        
        public List<Doll> GetAllDolls()
        {
            return _dollManagerModel.GetAllDolls();
        }

        /// <summary>
        /// A single static predicate shared by GetActiveDolls; it keeps dolls that are not coming
        /// soon.
        /// </summary>
        private static Predicate<Doll> wh = delegate(Doll d)
        {
            return !d.isComingSoon;
        };

        public List<Doll> GetActiveDolls()
        {
            // FindAll returns a new list in model order, so callers can change it without touching
            // the model's list.
            return _dollManagerModel.GetAllDolls().FindAll(wh);
        }

        public List<int> GetAllDollIds()
        {
            return _dollManagerModel.GetAllDollIds();
        }

        /// <summary>
        /// Applies the same filter as GetActiveDolls but returns ids, in model order.
        /// </summary>
        public List<int> GetActiveDollsId()
        {
            List<int> activeDolls = new List<int>();
            foreach(Doll doll in _dollManagerModel.GetAllDolls())
            {
                if(!doll.isComingSoon)
                {
                    activeDolls.Add(doll.id);
                }
            }

            return activeDolls;
        }

        public Pet GetPet(int idPet)
        {
            return  _dollManagerModel.GetPet(idPet);
        }
        
        public Doll GetDoll(int idDol)
        {
            return _dollManagerModel.GetDollWeek(idDol);
        }

        public Doll GetDoll(string namePrefab)
        {            
            return _dollManagerModel.GetDollWeek(namePrefab);
        }

        public Doll GetDollForPet(int idPet)
        {
            return _dollManagerModel.GetDollWeekForPet(idPet);
        }

        public Pet GetPetForDoll(int idDoll)
        {
            return _dollManagerModel.GetPetForDollWeek(idDoll);
        }

        DollsAndPetsData GetDollsAndPetsData()
        {
            return _dollManagerModel.LoadDollsAndPetsData();
        }
            
        /// <summary>
        /// Returns the prefab asset without instantiating it; the result is null for an unknown id
        /// or an empty prefab name.
        /// </summary>
        public GameObject LoadDollPrefab(int dollId)
        {		        
            Doll doll = _dollManagerModel.GetDollWeek(dollId);
            if(doll == null) {
                return null;
            }

            if(string.IsNullOrEmpty(doll.prefabName)) 
            {
                return null;
            }
            
            string path = "Prefabs/Factory/Dolls/";
            return Resources.Load(path + doll.prefabName) as GameObject;       
        }

        public GameObject LoadDoll(string dollPrefabName)
        {
            string path = "Prefabs/Factory/Dolls/";	
            // Instantiates a new copy on every call, and the caller owns the returned object.
            GameObject doll = Instantiate( Resources.Load(path + dollPrefabName, typeof(GameObject))) as GameObject;
            return doll;
        }

        public GameObject LoadPet(string petPrefabName)
        {
            string path = "Prefabs/Factory/Pets/";	
            // Same as LoadDoll but for the pet folder; each call creates a new object.
            GameObject pet = Instantiate( Resources.Load(path + petPrefabName, typeof(GameObject))) as GameObject;
            return pet;
        }

        public void Init()
        {

        }


    }
}
