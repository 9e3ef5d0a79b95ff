using System.Reflection;
using GameplayCore.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// Builds in code what the loading scene holds: Master with its version text and the ad
    /// component beside it, the loading-info text and the alert panel.
    /// </summary>
    public static class LoadingScene
    {
        public static GameObject Build()
        {
            GameObject root = new GameObject("Master");
            root.SetActive(false);

            Master master = root.AddComponent<Master>();
            SetField(master, "_versionTF", NewText("Version", root.transform));
            root.AddComponent<AppodealCtrl>();

            GameObject canvas = new GameObject("Canvas");
            GameObject loader = new GameObject("LoaderInfo");
            loader.transform.SetParent(canvas.transform);
            loader.SetActive(false);
            SetField(loader.AddComponent<LoaderInfo>(), "_infoTField", NewText("Info", loader.transform));
            loader.SetActive(true);

            GameObject alert = new GameObject("AlertMessage");
            alert.transform.SetParent(canvas.transform);
            alert.SetActive(false);
            SetField(alert.AddComponent<UIAlertMessage>(), "_textField", NewText("AlertText", alert.transform));
            alert.SetActive(true);

            root.SetActive(true);
            return root;
        }

        private static Text NewText(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent);
            return go.AddComponent<Text>();
        }

        /// <summary>Fills a serialized field as the scene file would.</summary>
        public static void SetField(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }
    }
}
