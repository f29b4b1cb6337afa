/*
 * Holds the garment catalogue parsed from a bundled JSON resource and answers lookups by id, slot
 * and doll. Garment is one catalogue entry. GarmentSellerData is the file's shape, with all
 * garments and a default outfit for each doll. The constructor parses the resource once into a
 * cache field, and every public method reads that same object, so Garment instances and the
 * allGarments list are shared by all callers.
 */
using System;
using System.Collections.Generic;
using Zendanor.Debugging;
using JsonFx.Json;
using Zendanor.Data;

namespace Zendanor
{
    /// <summary>
    /// A catalogue entry. Its slot is compared with the integer value of a GarmentSlot, and idDoll
    /// ties it to one doll.
    /// </summary>
    [Serializable]
    public class Garment
    {
        public int id;
        public int slot;
        public int idDoll;
        public int importance;
        public string nameObject;
        public int currency;

        /// <summary>
        /// Raw price as set from the data. The public price property reports it multiplied by ten.
        /// </summary>
        protected int _price;

        public Garment()
        {
            id = 0;
            slot = 0;
            idDoll = 1;
            importance = 1;
            nameObject = string.Empty;
            currency = 1;
            price = 0;
        }
        /// <summary>
        /// The getter multiplies by ten, so setting price to 5 reads back as 50 and ToString prints
        /// 50. The constructor's 0 stays 0.
        /// </summary>
        public int price { get { return _price * 10; } set { _price = value; } }

        public override string ToString()
        {
            return string.Format("[Garment] id={0}, doll={1}, slot={2}, name={3}, price={4}",
            id, idDoll, slot, nameObject, price);
        }
    }

    /// <summary>
    /// Root of the garments JSON. Both lists start empty in the constructor.
    /// </summary>
    public class GarmentSellerData
    {
        public List<Garment> allGarments;
        public List<EquippedGarmentsInfo> defaultGarments;

        public GarmentSellerData()
        {
            allGarments = new List<Garment>();
            defaultGarments = new List<EquippedGarmentsInfo>();
        }
    }

    /// <summary>
    /// Класс прочитывает json файл с динамическими данными. Никакой пользовательской информации этот файл не содержит.
    /// Поля класса: Список всех одежек, учитывая все слоты, дефолтные комплекты для каждой из кукол.
    /// Два главных метода -- получить список одежек из слота, получить список одежек из дефолтного комплекта
    /// </summary>
    public class GarmentSellerModel
    {
        /// <summary>
        /// Parsed data kept from the constructor and returned by every later load.
        /// </summary>
        GarmentSellerData _garmentSellerDataKesh;

        public GarmentSellerModel()
        {
            _garmentSellerDataKesh = LoadCustomerData();
        }

        #region PublicMethods
        /// <summary>
        /// Returns the cached list itself, so any change to it alters what every later lookup sees.
        /// </summary>
        public List<Garment> GetAllGarments()
        {
            return LoadCustomerData().allGarments;
        }

        /// <summary>
        /// Returns null when the doll has no default outfit entry.
        /// </summary>
        public EquippedGarmentsInfo GetDefaultGarmentsFromDoll(int idDoll)
        {
            return LoadCustomerData().defaultGarments.Find(info => info.dollId == idDoll);
        }

        /// <summary>
        /// Ids come back in catalogue order, for every doll that has garments in the slot.
        /// </summary>
        public List<int> GetGarmentsIdFromSlot(GarmentSlot slot)
        {
            List<Garment> listGarments = LoadCustomerData().allGarments.FindAll(garment => garment.slot == (int)slot);
            List<int> listId = new List<int>();
            foreach (var item in listGarments)
            {
                listId.Add(item.id);
            }

            return listId;
        }

        /// <summary>
        /// The FindAll methods return a new list on each call, but the Garment objects in it are
        /// the cached ones.
        /// </summary>
        public List<Garment> GetGarmentsFromDollId(int idDoll)
        {
            return LoadCustomerData().allGarments.FindAll(garment => garment.idDoll == idDoll);
        }

        public List<Garment> GetGarmentsFromDollIdAndSlot(int idDoll, GarmentSlot slot)
        {
            return LoadCustomerData().allGarments.FindAll(garment => garment.idDoll == idDoll && garment.slot == (int)slot);
        }

        public List<Garment> GetGarmentsFromSlot(GarmentSlot slot)
        {
            return LoadCustomerData().allGarments.FindAll(garment => garment.slot == (int)slot);
        }

        public Garment GetGarmentFromId(int idGarment)
        {
            return LoadCustomerData().allGarments.Find(garment => garment.id == idGarment);
        }
        #endregion

        #region PrivateMethods
        /// <summary>
        /// Parses the resource only while the cache field is empty, which happens only inside the
        /// constructor. A parse failure is logged and rethrown as a plain Exception.
        /// </summary>
        private GarmentSellerData LoadCustomerData()
        {
            if (_garmentSellerDataKesh == null)
            {
                GarmentSellerData currentGarmentSellerData = null;
                UnityEngine.TextAsset data = UnityEngine.Resources.Load("MainGameConfiguration/GarmentsData", typeof(UnityEngine.TextAsset)) as UnityEngine.TextAsset;

                string json = data.text;

                try
                {
                    currentGarmentSellerData = JsonReader.Deserialize<GarmentSellerData>(json);
                }
                catch
                {
                    MonoLog.LogError(MonoLog.Channel.Common, "GarmentSellerModel : Deserialize Data ERROR!");
                    throw new Exception();
                }

                MonoLog.Log(MonoLog.Channel.Common, "CustomerControllerModel : Loaded Customizer Data. Garments count = " + currentGarmentSellerData.allGarments.Count);

                return currentGarmentSellerData;
            }

            return _garmentSellerDataKesh;
        }
        #endregion
    }
}
