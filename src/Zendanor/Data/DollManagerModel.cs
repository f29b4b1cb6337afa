/*
 * Reads the bundled doll and pet JSON and turns its records into Doll and Pet objects. The JSON
 * has the shape of DollsAndPetsData, which holds DollWeekData and PetData lists. Every public
 * getter goes through LoadDollsAndPetsData, which parses the resource only while the cache field
 * is empty, that is, during the constructor; afterwards it returns the same parsed object. Each
 * Doll is built fresh on every call and linked to the pet whose id matches the doll's petId, so
 * changing a returned object leaves the cache as it was.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using JsonFx.Json;
using System.Linq;


using Zendanor.Debugging;

namespace Zendanor.Data
{
    #region DataModels

    #region Public Models
    /// <summary>
    /// Doll record handed to game code, carrying its price, its pet and a coming-soon flag.
    /// </summary>
    public class Doll : PetDollFactoryObject, IComparable<Doll>
    {
        public int price;
        public Pet pet;
        public bool isComingSoon;

        public Doll()
        {
            id = 0;
            name = "none";
            prefabName = "none";
            price = 0;
            pet = new Pet();
            textAbout = "none";
            isComingSoon = false;
        }

        /// <summary>
        /// Dolls that are not coming soon sort first, and each group sorts by ascending price. For
        /// example, a coming-soon doll priced 10 sorts after a regular doll priced 500.
        /// </summary>
        public int CompareTo(Doll other)
        {
            return (isComingSoon == other.isComingSoon) ? price.CompareTo(other.price) : (isComingSoon) ? 1 : -1;
        }
    }

    public class Pet : PetDollFactoryObject
    {
        public Pet()
        {
            id = 0;
            name = "none";
            prefabName = "none";
            textAbout = "none";
        }
    }

    /// <summary>
    /// Fields shared by dolls and pets. Both constructors set the strings to "none" until they are
    /// filled.
    /// </summary>
    public abstract class PetDollFactoryObject
    {
        public int id;
        public string name;
        public string prefabName;
        public string textAbout;
    }

    #endregion

    #region JSONModels
    /// <summary>
    /// Root of the JSON file, with the dolls under dollsWeek and the pets under pets. The
    /// constructor starts both lists empty.
    /// </summary>
    public class DollsAndPetsData
    {
        public List<DollWeekData> dollsWeek;
        public List<PetData> pets;

        public DollsAndPetsData()
        {
            dollsWeek = new List<DollWeekData>();
            pets = new List<PetData>();
        }
    }

    /// <summary>
    /// One doll entry as stored in the JSON. It links to its pet by petId rather than holding the
    /// pet.
    /// </summary>
    public class DollWeekData
    {
        public int id;
        public string name;
        public string prefabName;
        public int price;
        public int petId;
        public string textAbout;
        public bool isComingSoon;

        public DollWeekData()
        {
            id = 0;
            name = "none";
            prefabName = "none";
            price = 0;
            petId = 0;
            textAbout = "none";
            isComingSoon = false;
        }
    }

    public class PetData
    {
        public int id;
        public string name;
        public string prefabName;
        public string textAbout;

        public PetData()
        {
            id = 0;
            name = "none";
            prefabName = "none";
            textAbout = "none";
        }
    }
    #endregion
    #endregion

    /// <summary>
    /// Класс отвечает за работу с json файлом, содержащим информацию о куклах и их питомцах.
    /// Никакой пользовательской информации этот файл не содержит
    /// </summary>
    public class DollManagerModel
    {
        /// <summary>
        /// Parsed JSON kept from the constructor and returned by every later load.
        /// </summary>
        DollsAndPetsData _dollsAndPetsDataKesh;

        public DollManagerModel()
        {
            _dollsAndPetsDataKesh = LoadDollsAndPetsData();
        }

        #region PublicMethods

        /// <summary>
        /// Dolls come back in the order of the JSON list, each as a new Doll object.
        /// </summary>
        public List<Doll> GetAllDolls()
        {
            List<Doll> resultList = new List<Doll>();
            DollsAndPetsData cachedDollsData = new DollsAndPetsData();

            cachedDollsData = LoadDollsAndPetsData();

            foreach (DollWeekData item in cachedDollsData.dollsWeek)
            {
                resultList.Add(CompileDollWeek(item, cachedDollsData.pets));
            }

            return resultList;
        }

        public List<int> GetAllDollIds()
        {
            List<int> result = new List<int>();
            LoadDollsAndPetsData().dollsWeek.ForEach(doll =>
            {
                result.Add(doll.id);
            });

            return result;
        }

        /// <summary>
        /// Returns null when no pet has the id; otherwise returns a new Pet built from the first
        /// match.
        /// </summary>
        public Pet GetPet(int idPet)
        {
            DollsAndPetsData cachedDollsData = new DollsAndPetsData();

            cachedDollsData = LoadDollsAndPetsData();

            if (cachedDollsData.pets.Any(p => p.id == idPet))
            {
                Pet pet = new Pet();
                PetData currentPet = cachedDollsData.pets.Find(p => p.id == idPet);
                pet.id = currentPet.id;
                pet.name = currentPet.name;
                pet.prefabName = currentPet.prefabName;
                pet.textAbout = currentPet.textAbout;
                return pet;
            }
            return null;
        }

        /// <summary>
        /// Returns the first doll with this id, or null, after a warning, when none matches.
        /// </summary>
        public Doll GetDollWeek(int idDoll)
        {
            DollsAndPetsData cachedDollsData = new DollsAndPetsData();

            cachedDollsData = LoadDollsAndPetsData();

            DollWeekData dollData = cachedDollsData.dollsWeek.Find(d => d.id == idDoll);

            if (dollData != null) return CompileDollWeek(dollData, cachedDollsData.pets);
            Debug.LogWarning("DollWeek is EMPTY! id" + idDoll);
            return null;
        }

        public Doll GetDollWeek(string namePrefab)
        {
            DollsAndPetsData cachedDollsData = new DollsAndPetsData();

            cachedDollsData = LoadDollsAndPetsData();

            DollWeekData dollData = cachedDollsData.dollsWeek.Find(d => d.prefabName == namePrefab);

            if (dollData != null) return CompileDollWeek(dollData, cachedDollsData.pets);

            Debug.LogWarning("DollWeek is EMPTY! NamePrefab :" + namePrefab);
            return null;
        }

        /// <summary>
        /// When several dolls share a pet, the first one in JSON order is returned.
        /// </summary>
        public Doll GetDollWeekForPet(int idPet)// Find Doll for pet
        {
            DollsAndPetsData cachedDollsData = new DollsAndPetsData();

            cachedDollsData = LoadDollsAndPetsData();

            if (cachedDollsData.dollsWeek.Any(d => d.petId == idPet))
            {
                DollWeekData dollData = cachedDollsData.dollsWeek.Find(d => d.petId == idPet);
                return CompileDollWeek(dollData, cachedDollsData.pets);
            }

            return null;
        }

        /// <summary>
        /// Returns null when no doll has the id; otherwise returns that doll's pet.
        /// </summary>
        public Pet GetPetForDollWeek(int idDoll)
        {
            DollsAndPetsData cachedDollsData = new DollsAndPetsData();

            cachedDollsData = LoadDollsAndPetsData();

            if (cachedDollsData.dollsWeek.Any(d => d.id == idDoll))
            {
                DollWeekData dollData = cachedDollsData.dollsWeek.Find(d => d.id == idDoll);
                return CompilePet(dollData, cachedDollsData.pets);
            }

            return null;
        }

        #endregion

        #region PrivateMethods

        private Doll CompileDollWeek(DollWeekData dollData, List<PetData> petsData)
        {
            Doll result = new Doll();
            result.id = dollData.id;
            result.name = dollData.name;
            result.price = dollData.price;
            result.prefabName = dollData.prefabName;
            result.textAbout = dollData.textAbout;
            result.pet = CompilePet(dollData, petsData);
            result.isComingSoon = dollData.isComingSoon;
            return result;
        }

        private Pet CompilePet(DollWeekData dollData, List<PetData> petsData)
        {
            Pet result = new Pet();
            // Every doll's petId must match a pet in the list. With no match, Find returns null
            // and reading its id throws a NullReferenceException.
            PetData pet = petsData.Find(pet2 => pet2.id == dollData.petId);

            result.id = pet.id;
            result.name = pet.name;
            result.prefabName = pet.prefabName;
            result.textAbout = pet.textAbout;

            return result;
        }

        /// <summary>
        /// After a successful constructor the field is never null, so later calls return that one
        /// shared object without reading the resource again.
        /// </summary>
        public DollsAndPetsData LoadDollsAndPetsData()
        {
            if (_dollsAndPetsDataKesh == null)
            {
                DollsAndPetsData dollsAndPetsData = null;
                // Resources.Load returns null for a missing asset, and reading its text then
                // throws.
                TextAsset data = Resources.Load("MainGameConfiguration/WeekDollsInfo", typeof(TextAsset)) as TextAsset;

                string json = data.text;

                // Any parse failure is logged and rethrown as a plain Exception without the
                // original message.
                try
                {
                    dollsAndPetsData = JsonReader.Deserialize<DollsAndPetsData>(json);
                }
                catch
                {
                    MonoLog.LogError(MonoLog.Channel.Common, "DollManagerModel : Deserialize Data ERROR!");
                    throw new Exception();
                }

                MonoLog.Log(MonoLog.Channel.Common, "DollManagerModel : Loaded Week Dolls Info. count = " + dollsAndPetsData.dollsWeek.Count);

                return dollsAndPetsData;
            }

            return _dollsAndPetsDataKesh;
        }

        #endregion
    }
}
