// The prefabs that the map loads or holds: its map items (the decor elements, their covers, the cookie bonus), the
// dolls and pets that walk it and the models they wear (Prefabs/Factory, which the doll shop and the showroom load
// too), the build shop's plate, the doll chooser's tile and the map's own popups.
using UnityEngine;
using Zendanor;
using Zendanor.Award;
using Zendanor.BuildShop;
using Zendanor.UICommon;

public static partial class SceneTable
{
    static void MapPrefabs()
    {
        for (int id = 1; id <= 10; id++)
        {
            string name = "prf_decor" + id;
            Prefab("Prefabs/MainGame/MapItems/" + name, () =>
            {
                var decor = Obj(name, typeof(MeshRenderer), typeof(BoxCollider), typeof(MapDecor));
                decor.tag = "MapDecor";
                Set(decor.GetComponent<MapDecor>(), ("_model", Child(decor, "Model", typeof(MeshRenderer))));
            });
        }
        Prefab("Prefabs/MainGame/prf_DecorCover", () => Obj("prf_DecorCover", typeof(BoxCollider), typeof(DecorCoverController)));
        Prefab("Prefabs/MainGame/prf_BonusCookie", () =>
        {
            var bonus = Obj("prf_BonusCookie", typeof(BoxCollider), typeof(MapBonusController));
            Set(bonus.GetComponent<MapBonusController>(), ("_type", MiniGames.AwardEnum.PRODUCT), ("_model", Child(bonus, "Model")));
        });
        Prefab("Prefabs/MainGame/MapCharacters/prf_MapDoll", () =>
        {
            var doll = Obj("prf_MapDoll", typeof(BoxCollider), typeof(NavMeshAgent), typeof(NavMeshObstacle), typeof(DollMapController));
            MapWalker(doll);
            doll.GetComponent<BoxCollider>().size = new Vector3(10f, 20f, 10f);
            Set(doll.GetComponent<DollMapController>(), ("_badge", TaskBadge(doll)));
        });
        Prefab("Prefabs/MainGame/MapCharacters/prf_MapPet", () => MapWalker(Obj("prf_MapPet", typeof(NavMeshAgent), typeof(NavMeshObstacle), typeof(PetMapController))));
        for (int id = 1; id <= 9; id++)
        {
            string doll = "Doll" + id, pet = "Pet" + id, n = id.ToString();
            Prefab("Prefabs/Factory/Dolls/" + doll, () =>
            {
                var model = Obj(doll, typeof(Animator), typeof(AnimationDollControllerExpansion), typeof(DollCustomizer), typeof(DollController));
                var body = Child(model, "Body", typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
                body.materials = new[] { BlankMaterial("mat_shoes_" + n), BlankMaterial("mat_dress_" + n), BlankMaterial("mat_body_" + n) };
                Set(model.GetComponent<DollCustomizer>(), ("_skinnedMeshRenderer", body), ("_transformHeadDress", Child(model, "HeadDress").transform));
            });
            Prefab("Prefabs/Factory/Pets/" + pet, () => Obj(pet, typeof(Animator), typeof(AnimationPetController), typeof(PetCustomizer), typeof(PetController)));
        }
        Prefab("Prefabs/GUI/prf_ShopItem", () =>
        {
            var plate = Obj("prf_ShopItem", typeof(BoxCollider), typeof(GUIBuildShopItem));
            plate.layer = LayerMask.NameToLayer("GUI");
            plate.GetComponent<BoxCollider>().size = new Vector3(200f, 100f, 1f);
        });
        Prefab("Prefabs/GUI/prf_DollChooseItem", () => Obj("prf_DollChooseItem", typeof(MainGUIDollChooseItem)));

        Prefab("Prefabs/GUI/PopUp/prf_GoodbuyGemsPopup", () =>
        {
            var popup = Obj("prf_GoodbuyGemsPopup", typeof(GoodbuyGemsPopupController));
            var c = popup.GetComponent<GoodbuyGemsPopupController>();
            var panel = Child(popup, "Panel");
            Button(panel, "BtnOk", c, "OnClick");
            var animation = new GemsToCookiesAnimation();
            foreach (var field in new[] { "coockieObject", "gemsBurstEffect", "cookieBurstEffect", "keysAppearEffect" })
                Field(typeof(GemsToCookiesAnimation), field).SetValue(animation, Child(popup, field));
            Set(c, ("animation", animation), ("objectsToHide", new[] { panel }));
        });
        Prefab("Prefabs/GUI/PopUp/prf_GiftGCPopup", () =>
        {
            var popup = Obj("prf_GiftGCPopup", typeof(GiftPopupController));
            Button(popup, "BtnPresent", popup.GetComponent<GiftPopupController>(), "OnPresent");
        });
        Prefab("Prefabs/GUI/PopUp/prf_TriggerPopup", () => Obj("prf_TriggerPopup", typeof(TriggerPopupController)));
        Prefab("Prefabs/GUI/PopUp/prf_DeletePopup", () =>
        {
            var popup = Obj("prf_DeletePopup", typeof(DelPopupController));
            var delete = Child(popup, "BtnDelete", typeof(BoxCollider), typeof(tk2dUIItem), typeof(GUIButtonViewHolder));
            delete.layer = LayerMask.NameToLayer("GUI");
            Child(delete, "Price", typeof(tk2dTextMesh));
            delete.GetComponent<tk2dUIItem>().sendMessageTarget = delete;
            delete.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = "OnClickMy";
            Button(popup, "BtnClose", popup.GetComponent<DelPopupController>(), "OnBtnClose");
        });
    }

    /// <summary>Missing art: a blank material by the name that the code looks for.</summary>
    static Material BlankMaterial(string name)
    {
        var material = (Material)System.Activator.CreateInstance(typeof(Material), true);
        material.name = name;
        return material;
    }

    /// <summary>A doll or pet that walks the map: its agent stands within two units of where it goes.</summary>
    static void MapWalker(GameObject go)
    {
        var agent = go.GetComponent<NavMeshAgent>();
        agent.speed = 40f;
        agent.stoppingDistance = 2f;
        foreach (var c in go.GetComponents<MonoBehaviour>())
            if (c is DollMapController || c is PetMapController) Set(c, ("_navMeshAgent", agent), ("_navMeshObstacle", go.GetComponent<NavMeshObstacle>()));
    }
}
