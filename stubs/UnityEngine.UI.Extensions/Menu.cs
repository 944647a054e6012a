// Stand-in for the menu system and scroll snaps of UnityEngine.UI.Extensions. A menu opens from
// the prefab the host registers for its type and is destroyed when it closes; open menus stack, and
// Back goes to the top one.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions
{
    public abstract class Menu : MonoBehaviour
    {
        public static readonly Dictionary<Type, GameObject> Prefabs = new Dictionary<Type, GameObject>();
        public static readonly List<Menu> Stack = new List<Menu>();

        public abstract void OnBackPressed();

        /// <summary>The device's back button.</summary>
        public static void Back()
        {
            Stack.RemoveAll(m => !m || !m.isActiveAndEnabled);
            if (Stack.Count > 0)
                Stack[Stack.Count - 1].OnBackPressed();
        }
    }

    public abstract class Menu<T> : Menu where T : Menu<T>
    {
        public static T Instance { get; private set; }

        protected static void Open()
        {
            if (Instance == null)
                Instance = Instantiate(Prefabs[typeof(T)]).GetComponent<T>();
            Stack.Remove(Instance);
            Stack.Add(Instance);
        }

        protected static void Close()
        {
            Stack.Remove(Instance);
            Destroy(Instance.gameObject);
        }

        public override void OnBackPressed() => Close();

        public Canvas GetCanvas() => GetComponent<Canvas>();
    }

    public abstract class SimpleMenu<T> : Menu<T> where T : SimpleMenu<T>
    {
        public static void Show() => Open();
    }

    public class HorizontalScrollSnap : MonoBehaviour
    {
        public List<GameObject> ChildObjects = new List<GameObject>();

        public void AddChild(GameObject child)
        {
            child.transform.SetParent(transform, false);
            ChildObjects.Add(child);
        }

        public void RemoveAllChildren(out GameObject[] childrenRemoved)
        {
            childrenRemoved = ChildObjects.ToArray();
            ChildObjects.Clear();
            foreach (var child in childrenRemoved)
                child.transform.SetParent(null, false);
        }
    }

    public class VerticalScrollSnap : MonoBehaviour
    {
        public int StartingScreen;
    }
}
