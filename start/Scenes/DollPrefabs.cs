// The doll and pet models that DollManager, CharacterPrefabLoader and the scenes showing a doll load from
// Prefabs/Factory/Dolls/<prefabName> and Prefabs/Factory/Pets/<prefabName>: one for each doll and pet of the game's
// doll data (WeekDollsInfo). A model holds what the code asks of it: the controller, its animation and customizer
// on the root, and below it an Animator with a skinned body whose materials are the dress and the shoes
// (DollCustomizer finds them by name) and the head-dress anchor.
using System;
using UnityEngine;
using Zendanor;
using Zendanor.Data;

public static partial class SceneTable
{
    static void DollPrefabs()
    {
        foreach (var doll in new DollManagerModel().GetAllDolls())
        {
            string dollName = doll.prefabName, petName = doll.pet.prefabName;
            Prefab("Prefabs/Factory/Dolls/" + dollName, () => DollModel(dollName));
            Prefab("Prefabs/Factory/Pets/" + petName, () => PetModel(petName));
        }
    }

    static void DollModel(string name)
    {
        var root = Obj(name, typeof(DollController), typeof(AnimationDollControllerExpansion), typeof(DollCustomizer));
        var body = Child(root, "Body", typeof(Animator), typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
        body.materials = new[] { Blank<Material>("mat_dress_0"), Blank<Material>("mat_shoes_0") };
        var head = Child(root, "HeadDress").transform;
        head.localPosition = new Vector3(0f, 1.5f, 0f);
        Set(root.GetComponent<DollCustomizer>(), ("_skinnedMeshRenderer", body), ("_transformHeadDress", head));
    }

    static void PetModel(string name)
    {
        var root = Obj(name, typeof(PetController), typeof(AnimationPetController), typeof(PetCustomizer));
        Child(root, "Body", typeof(Animator), typeof(SkinnedMeshRenderer));
        Set(root.GetComponent<PetCustomizer>(), ("_transformHeadDress", Child(root, "HeadDress").transform));
    }

    /// <summary>A named asset of missing art (a material, a sound).</summary>
    static T Blank<T>(string name) where T : UnityEngine.Object
    {
        var asset = (T)Activator.CreateInstance(typeof(T), true);
        asset.name = name;
        return asset;
    }
}
