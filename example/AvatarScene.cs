// "CharacterCustomisations2": the avatar editor (CharacterCustomisationManager with a male and a
// female CharacterCustomization on the turning preview), the simple wardrobe (CharacterCustomisations:
// a base per gender, each part with a few variants) and an NPC dressed by SetCustomAvatar.
using System;
using UnityEngine;
using UnityEngine.Events;

public static partial class Scenes
{
    /// <summary>
    /// Builds the avatar scene in one pass: the preview, the manager's links, the wardrobe
    /// hierarchy with its arrow buttons, and an NPC.
    /// </summary>
    static partial void Avatar()
    {
        EventSystem();
        var preview = B.Obj("AvatarPreview");
        preview.AddComponent<ObjectRotateSwipe>().rotateSpeed = 5f;
        var maleObj = B.Obj("MaleAvatar", preview.transform);
        // The female avatar starts inactive, so only the male one shows at first.
        var femaleObj = B.Obj("FemaleAvatar", preview.transform, false);

        var canvas = B.Obj("Canvas").transform;
        canvas.gameObject.AddComponent<Canvas>();
        var m = canvas.gameObject.AddComponent<CharacterCustomisationManager>();
        // B.Set writes through reflection, so private fields are reached too, and it throws
        // ArgumentException when no such field exists on the type or its base types.
        B.Set(m, "male", maleObj.AddComponent<CharacterCustomization>());
        B.Set(m, "female", femaleObj.AddComponent<CharacterCustomization>());
        B.Set(m, "maleObj", maleObj);
        B.Set(m, "femaleObj", femaleObj);
        B.Set(m, "nameTag", B.Text("nameTag", canvas));
        var panel = B.Add<Animator>("CustomPanel", canvas);
        // animationUI receives two Animators: the custom panel's and the preview camera's.
        B.Set(m, "animationUI", new[] { panel, B.Add<Animator>("PreviewCamera", canvas) });
        B.Set(m, "PreviewButton", new[]
        {
            B.Button("BtnGender", panel.transform, m.NextPrevGender, "Gender").gameObject,
            B.Button("BtnPreview", panel.transform, m.ShowPreview, "Preview").gameObject,
            B.Button("BtnMenu", panel.transform, m.BackToMenu, "Menu").gameObject,
        });
        // Both enter buttons start inactive (last argument false).
        B.Set(m, "EnterButton", new[]
        {
            B.Button("BtnEnter", canvas, m.EnterStikomverse, "Masuk", false).gameObject,
            B.Button("BtnBackPreview", canvas, m.BackFromPreview, "Kembali", false).gameObject,
        });

        var wardrobe = B.Add<CharacterCustomisations>("Wardrobe");
        string[] parts = { "Hair", "Shirt", "Pant", "Shoe", "Accesories" };
        // bases[k][g] is part k for gender g (0 male, 1 female), so each part field later gets a
        // two-element array.
        var bases = new GameObject[parts.Length][];
        for (int k = 0; k < parts.Length; k++) bases[k] = new GameObject[2];
        for (int g = 0; g < 2; g++)
        {
            // Only MaleBase starts active; the field is set by the object's own name, so
            // "MaleBase" and "FemaleBase" must also be the wardrobe's field names.
            var gender = B.Obj(g == 0 ? "MaleBase" : "FemaleBase", wardrobe.transform, g == 0);
            B.Set(wardrobe, gender.name, gender);
            for (int k = 0; k < parts.Length; k++)
            {
                bases[k][g] = B.Obj(parts[k], gender.transform);
                // Three variants per part, e.g. "Hair0", "Hair1", "Hair2", with only variant 0
                // active.
                for (int v = 0; v < 3; v++) B.Obj(parts[k] + v, bases[k][g].transform, v == 0);
            }
        }
        // E.g. "HairBase" gets { male Hair, female Hair }.
        for (int k = 0; k < parts.Length; k++) B.Set(wardrobe, parts[k] + "Base", bases[k]);
        var buttons = B.Obj("WardrobeUI", canvas).transform;
        // Makes twelve buttons; CreateDelegate binds the wardrobe method named way+part (e.g.
        // "nextShirt") and throws if it is missing or doesn't fit UnityAction.
        foreach (var part in new[] { "Gender", "Hair", "Shirt", "Pant", "Shoe", "Accesories" })
            foreach (var way in new[] { "pref", "next" })
                B.Button(way + part, buttons, (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), wardrobe, way + part), way == "next" ? ">" : "<");

        var npc = B.Obj("NPC");
        // The NPC's SetCustomAvatar is linked to a CharacterCustomization on the same object.
        npc.AddComponent<SetCustomAvatar>().curent = npc.AddComponent<CharacterCustomization>();
    }
}
