using DG.Tweening;
using UnityEngine;

namespace GUI.View
{
    /// <summary>
    /// Presents a popover prefab from Resources under a scene object found by its path.
    /// </summary>
    public class GUIView
    {
        public enum presentType { directly }

        /// <summary>
        /// parentGameObjectPath is "Root/Child/...": the root is found by name, then each child
        /// by name. With animated, a CanvasGroup on the view fades in over duration. With
        /// worldPosition, position is a world position, else a local one. Returns the new view,
        /// or null when the prefab is missing.
        /// </summary>
        public static GameObject PresentPopoverViewFormPath(string parentGameObjectPath, string resourcesPrefabPath,
            Vector3 scale, Vector3 position, presentType type, float duration, Ease ease, bool animated, bool worldPosition)
        {
            GameObject prefab = Resources.Load(resourcesPrefabPath) as GameObject;
            if (prefab == null)
            {
                Debug.LogError("GUIView: no prefab at Resources/" + resourcesPrefabPath);
                return null;
            }

            GameObject view = UnityEngine.Object.Instantiate(prefab, FindByPath(parentGameObjectPath));
            view.transform.localScale = scale;
            if (worldPosition)
                view.transform.position = position;
            else
                view.transform.localPosition = position;

            CanvasGroup group = view.GetComponent<CanvasGroup>();
            if (animated && group != null)
            {
                group.alpha = 0;
                group.DOFade(1, duration);
            }
            return view;
        }

        static Transform FindByPath(string path)
        {
            string[] names = path.Split('/');
            GameObject root = GameObject.Find(names[0]);
            if (root == null)
            {
                Debug.LogError("GUIView: no object named " + names[0]);
                return null;
            }
            Transform current = root.transform;
            for (int i = 1; i < names.Length && current != null; i++)
            {
                Transform next = null;
                for (int c = 0; c < current.childCount; c++)
                {
                    if (current.GetChild(c).name == names[i])
                    {
                        next = current.GetChild(c);
                        break;
                    }
                }
                current = next;
            }
            return current;
        }
    }
}
