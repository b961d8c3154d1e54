// The example's scene set-up, also compiled into the tests: what the scene's prefabs would carry. See README.md.
using System;
using System.IO;
using Planet.View.UIRootInheritor;
using UnityEngine;
using UnityEngine.Host;

namespace Planet.Example
{
    /// <summary>
    /// Loads the scene as the engine would: the game's data files beside the program, the layout that the
    /// scene's prefabs carry set on the engine stand-in's blank placeholders, then the scene entry.
    /// </summary>
    internal static class Scene
    {
        public static void Load()
        {
            Engine.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
            // The scene's UI root prefab carries the project's root component; the stand-in's placeholder is blank.
            Resources.Load<GameObject>("Prefabs/UI Root").AddComponent<UIRootInheritor>();
            // Its hotbar prefab's inner background spans the bar (640 units: nine slots); the placeholder's 100 hold none.
            Resources.Load<GameObject>("Prefabs/View/Game/Toolbox/Hotbar").transform.Find("InnerBackground").GetComponent<UISprite>().width = 640;
            // Its player prefab carries the camera at the eye, 1.6 above the feet (the player's eye offset); the placeholder's is at the feet.
            Resources.Load<GameObject>("Prefabs/Player").transform.Find("Camera").localPosition = new Vector3(0, 1.6f, 0);
            // Its enemy prefab's model is drawn by a renderer on the object that watches the model's visibility.
            Resources.Load<GameObject>("Prefabs/Enemy").transform.Find("Model/player/player").gameObject.AddComponent<MeshRenderer>();
            // Its map window's world map is 1024 pixels wide (911 high): the width at which the window's coordinate area is the teleport area.
            Resources.Load<GameObject>("Prefabs/View/Game/Windows/MapWindow").transform.Find("Background/BackgroundInner/Map/Panel/Texture").GetComponent<UITexture>().mainTexture = new Texture2D(1024, 911);
            new GameObject("InjectionRoot").AddComponent<InjectionRoot>();
        }
    }
}
