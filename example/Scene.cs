/*
 * Builds the objects that a Unity scene and its prefabs would otherwise supply. Load first
 * registers one prefab per PanelName with the PlayerLoop host, then creates the Main object with
 * MainMono and two child scripts. RegisterPrefabs adds extra components and children to some
 * prefabs. It also reparents texts and pages so each sits under the object that shows or hides it.
 * Child adds a child object named after a component type, and Field reads a field of any access
 * level by reflection.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Unity's part of the game: the Main scene and the prefab data the scripts load.
/// </summary>
public static class Scene
{
    public static void Load()
    {
        RegisterPrefabs();
        GameObject main = new GameObject("Main");
        main.AddComponent<MainMono>();
        // Scene objects that hide themselves in Start, with their texts inside what they hide.
        GetItemsEffct effct = (GetItemsEffct)Child(main.transform, typeof(GetItemsEffct));
        effct.text_num.transform.parent = effct.obj_eff.transform;
        NoviceGuide guide = (NoviceGuide)Child(main.transform, typeof(NoviceGuide));
        guide.text_content.transform.parent = guide.obj_guide.transform;
    }

    static void RegisterPrefabs()
    {
        // Keyed as Type.field; these are set before any RegisterPrefab call in the loop below.
        PlayerLoop.arrayLengths["ChoosePanel.gametypes"] = 4;
        PlayerLoop.arrayLengths["StorePanel.allitem"] = 3;
        foreach (PanelName name in Enum.GetValues(typeof(PanelName)))
        {
            // Alert has no class of its own name and uses UITips instead. Every other name must
            // match a type in the game's assembly, because GetType gives null otherwise.
            Type panel = name == PanelName.Alert ? typeof(UITips) : typeof(MainMono).Assembly.GetType(name.ToString());
            // Each prefab is a Canvas plus the panel script at Prefab/<name>, the same path
            // UIPanelManager.OpenPanel loads from.
            GameObject prefab = PlayerLoop.RegisterPrefab("Prefab/" + name, typeof(Canvas), panel);
            Component content = prefab.GetComponent(panel);
            if (content is HomePanel home)
            {
                home.ObjStore.AddComponent<OpenStore>();
                home.obj_rate.AddComponent<GameRate>();
                home.obj_share.AddComponent<GameShare>();
                Child(prefab.transform, typeof(GameSetting));
                Child(prefab.transform, typeof(AgeTip));
            }
            else if (content is ChoosePanel)
            {
                // The level-group template and its level template stay inactive; clones are shown.
                GameObject group = (GameObject)Field(Field(content, "chooseLevel"), "obj_levelgroup");
                // The component is added first because obj_levelitem is a field of the
                // LevelGroupItem that was just added.
                GameObject level = (GameObject)Field(group.AddComponent<LevelGroupItem>(), "obj_levelitem");
                level.AddComponent<LevelItem>();
                level.SetActive(false);
                group.SetActive(false);
            }
            else if (content is SettingPanel setting)
            {
                Child(prefab.transform, typeof(GameVolume));
                // The redeem and about pages are the panel's sub-pages, with the settings page behind them.
                GameCDKey cdkey = (GameCDKey)Child(prefab.transform, typeof(GameCDKey));
                GameAboutUs about = (GameAboutUs)Child(prefab.transform, typeof(GameAboutUs));
                // The prefab's own pages and back targets are destroyed and replaced: the new
                // scripts' obj_ui become the panel's sub-pages, and both back targets become the
                // settings page.
                foreach (GameObject page in new[] { setting.obj_cdkey, setting.obj_aboutcontent, cdkey.obj_back, about.obj_back })
                    UnityEngine.Object.Destroy(page);
                setting.obj_cdkey = cdkey.obj_ui;
                setting.obj_aboutcontent = about.obj_ui;
                cdkey.obj_back = about.obj_back = setting.obj_setting;
                cdkey.input_cdkey.transform.parent = cdkey.obj_ui.transform;
                foreach (Transform item in new[] { about.text_version.transform, about.obj_qq.transform, about.obj_wechat.transform })
                    item.parent = about.obj_ui.transform;
            }
        }
        // ColorData is registered outside the loop because it is not a PanelName.
        PlayerLoop.RegisterPrefab("Prefab/ColorData", typeof(Canvas), typeof(ColorData));
    }

    static Component Child(Transform parent, Type type)
    {
        GameObject go = new GameObject(type.Name);
        go.transform.parent = parent;
        return go.AddComponent(type);
    }

    static object Field(object target, string name)
    {
        // Reads instance fields of any access level; the name must exist on the runtime type of
        // target.
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }
}
