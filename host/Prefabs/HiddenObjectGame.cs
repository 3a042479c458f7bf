// Prefabs/UI/HogMenuUI, the menu the world's HOG launcher opens (UIController.ShowHOGMenu): the
// two map buttons (HOG1Btn, HOG2Btn; HogMenuUI_HUD_Layout shows the second from the world's
// threshold mission on) with their names, and the quit button. Saved inactive, like the other UI.
using UnityEngine;

namespace Host.Prefabs
{
    static class HiddenObjectGame
    {
        public static void Register()
        {
            Builders.Prefab("Prefabs/UI/" + UIReferences.hog, Menu);
        }

        // A map button: it hides the menu ("hide" on the menu's Animator) and names its map.
        static GameObject MapButton(string name, Transform parent, int number, float x)
        {
            GameObject b = Build.Obj(name, parent, new Vector3(x, 0f, 0f), null, Build.UILayer);
            Build.Box(b, new Vector3(200f, 200f, 1f));
            Build.Add<UIEventsLauncher>(b);
            b.AddComponent<UI2DSprite>().SetDimensions(200, 200);
            b.AddComponent<UIButton>();
            Build.Add<HOGDisableMenuCollider>(b);
            UILabel label = Build.Label(name + "Label", b.transform, "", new Vector3(0f, -120f, 0f));
            label.gameObject.AddComponent<UILocalize>();
            Build.Add<HOGMenuLabelController>(label.gameObject).HOGNumber = number;
            return b;
        }

        static GameObject Menu()
        {
            GameObject go = UI.Panel(UIReferences.hog);
            UIHOGMenuController menu = Build.Add<UIHOGMenuController>(go);
            menu.anim = go.AddComponent<Animator>();
            menu.HOGBtn1 = MapButton("HOG1Btn", go.transform, 1, -150f);
            menu.HOGBtn2 = MapButton("HOG2Btn", go.transform, 2, 150f);
            menu.QuitBtn = UI.Button("QuitBtn", go.transform);
            menu.QuitBtn.transform.localPosition = new Vector3(0f, -250f, 0f);
            Build.Add<HogMenuUI_HUD_Layout>(go);
            go.SetActive(false);
            return go;
        }
    }
}
