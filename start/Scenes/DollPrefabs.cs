// The doll and pet models that DollManager, CharacterPrefabLoader and the showroom's dresser load from
// Resources/Prefabs/Factory/Dolls/<prefabName> and Pets/<prefabName>: the doll with its DollController,
// DollCustomizer (a skinned mesh whose materials the customizer finds by name, and a head-dress anchor) and
// animation controller over an Animator; the pet with its PetController, PetCustomizer and animation controller.
using System;
using UnityEngine;
using Zendanor;
using Zendanor.Data;

public static partial class SceneTable
{
    static void DollPrefabs()
    {
        var dolls = new DollManagerModel().GetAllDolls();
        foreach (var doll in dolls)
        {
            string name = doll.prefabName;
            Prefab("Prefabs/Factory/Dolls/" + name, () =>
            {
                var root = Obj(name, typeof(DollController), typeof(DollCustomizer), typeof(AnimationDollControllerExpansion));
                Child(root, "Model", typeof(Animator));
                var mesh = Child(root, "Body", typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
                mesh.materials = new[] { Asset<Material>("mat_dress_" + name), Asset<Material>("mat_shoes_" + name) };
                var anchor = Child(root, "HeadDressAnchor");
                Set(root.GetComponent<DollCustomizer>(), ("_skinnedMeshRenderer", mesh), ("_transformHeadDress", anchor.transform));
            });
        }
        foreach (var doll in dolls)
        {
            string name = doll.pet.prefabName;
            Prefab("Prefabs/Factory/Pets/" + name, () =>
            {
                var root = Obj(name, typeof(PetController), typeof(PetCustomizer), typeof(AnimationPetController));
                Child(root, "Model", typeof(Animator));
                Set(root.GetComponent<PetCustomizer>(), ("_transformHeadDress", Child(root, "HeadDressAnchor").transform));
            });
        }
    }

    /// <summary>A named asset of an engine type (a material of a model, a sound), as a scene or prefab refers to one.</summary>
    static T Asset<T>(string name) where T : UnityEngine.Object
    {
        var asset = (T)Activator.CreateInstance(typeof(T), true);
        asset.name = name;
        return asset;
    }
}
