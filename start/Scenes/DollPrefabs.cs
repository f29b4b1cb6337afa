// The doll and pet models that DollManager, CharacterPrefabLoader and the scenes showing a doll load from
// Prefabs/Factory/Dolls/<prefabName> and Prefabs/Factory/Pets/<prefabName>: one for each doll and pet of the game's
// doll data (WeekDollsInfo). A model holds what the code asks of it: its controller, animation and customizer on the
// root; below it the body that the animation moves (a pet's rises when it flies), with the Animator and the skinned
// mesh whose materials the customizer finds by name (shoes, dress, body); and the head-dress anchor above it.
using UnityEngine;
using Zendanor;
using Zendanor.Data;

public static partial class SceneTable
{
    static void DollPrefabs()
    {
        foreach (var doll in new DollManagerModel().GetAllDolls())
        {
            string dollName = doll.prefabName, petName = doll.pet.prefabName, n = doll.id.ToString();
            Prefab("Prefabs/Factory/Dolls/" + dollName, () => Model(dollName, typeof(DollController), typeof(AnimationDollControllerExpansion),
                typeof(DollCustomizer)).materials = new[] { BlankMaterial("mat_shoes_" + n), BlankMaterial("mat_dress_" + n), BlankMaterial("mat_body_" + n) });
            Prefab("Prefabs/Factory/Pets/" + petName, () => Model(petName, typeof(PetController), typeof(AnimationPetController), typeof(PetCustomizer)));
        }
    }

    /// <summary>Missing art: a blank material by the name that the code looks for.</summary>
    static Material BlankMaterial(string name)
    {
        var material = (Material)System.Activator.CreateInstance(typeof(Material), true);
        material.name = name;
        return material;
    }

    static SkinnedMeshRenderer Model(string name, params System.Type[] components)
    {
        var root = Obj(name, components);
        var body = Child(root, "Body", typeof(Animator), typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
        var head = Child(root, "HeadDress").transform;
        head.localPosition = new Vector3(0f, 1.5f, 0f);
        var doll = root.GetComponent<DollCustomizer>();
        if (doll != null) Set(doll, ("_skinnedMeshRenderer", body), ("_transformHeadDress", head));
        else Set(root.GetComponent<PetCustomizer>(), ("_transformHeadDress", head));
        return body;
    }
}
