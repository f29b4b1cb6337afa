// The settings popup's prefab, which PopUpManager loads for MainGUIController.BtnOpenSettings.
using System;
using System.Collections.Generic;
using UnityEngine;
using Zendanor;

public static partial class SceneTable
{
    /// <summary>
    /// Registers the settings popup prefab; its buttons, toggles and drop-down all report to the
    /// SettingsPopupController on the root.
    /// </summary>
    static void SettingsPrefabs()
    {
        Prefab("Prefabs/GUI/PopUp/prf_SettingsPopup", () =>
        {
            var root = Obj("prf_SettingsPopup", typeof(SettingsPopupController));
            var popup = root.GetComponent<SettingsPopupController>();
            // Toggle returns the toggle component, which is stored straight into the popup's
            // public fields.
            popup.toggleButtonMusic = Toggle(root, "BtnMusic", popup, "ToggleMusic");
            popup.toggleButtonSoundFX = Toggle(root, "BtnSound", popup, "ToggleSound");
            var languages = Child(root, "LanguageDropDown", typeof(tk2dUIDropDownMenu)).GetComponent<tk2dUIDropDownMenu>();
            // The drop-down goes on the GUI layer; NameToLayer gives -1 if no layer has that name.
            languages.gameObject.layer = LayerMask.NameToLayer("GUI");
            languages.ItemList = new List<string>(Enum.GetNames(typeof(SystemLanguage)));   // SystemLanguageUtils: the index is the language's number
            // A changed selection sends LanguageSelected to the root, where the popup controller
            // receives it.
            languages.sendMessageTarget = root;
            languages.SendMessageOnSelectedItemChangeMethodName = "LanguageSelected";
            Set(popup, ("LanguageDropDown", languages), ("giftButton", Button(root, "BtnGift", popup, "SendGift").gameObject));
            Button(root, "BtnSendReport", popup, "SendReport");
            Button(root, "BtnOtherApps", popup, "OtherApps");
            Button(root, "BtnOurTeam", popup, "OurTeam");
            Button(root, "BtnPrivacyPolicy", popup, "OpenPrivacyPolicy");
            Button(root, "BtnTermsOfUse", popup, "OpenTermsOfUse");
            Button(root, "BtnCytavan", popup, "OpenCytavan");
            Button(root, "BtnClose", popup, "OnBtnClose");
        });
    }

    /// <summary>A toggle button: a click flips it and then sends the named message to the target's object.</summary>
    static tk2dUIToggleButton Toggle(GameObject parent, string name, Component target, string method)
    {
        // Button gets an empty method name, since the toggle's own SendMessageOnToggleMethodName
        // carries the message; the toggle is added to the button's object.
        var toggle = Button(parent, name, target, "").gameObject.AddComponent<tk2dUIToggleButton>();
        toggle.sendMessageTarget = target.gameObject;
        toggle.SendMessageOnToggleMethodName = method;
        return toggle;
    }
}
