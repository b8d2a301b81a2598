// Stand-in for Unity, not the engine: UI components, pointer events, the event system and the Cinemachine noise.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        string m_Text = "";
        public Color color = Color.white;
        public int fontSize = 14;

        public virtual string text
        {
            get { return m_Text; }
            // Stores null as given in this stub; Unity's Text turns a null or empty value into an
            // empty string.
            set { m_Text = value; }
        }
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
    }

    /// <summary>
    /// A pointer click invokes onClick only while the button is interactable.
    /// </summary>
    public class Button : MonoBehaviour, EventSystems.IPointerClickHandler
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(EventSystems.PointerEventData eventData)
        {
            if (interactable && enabled)
            {
                onClick.Invoke();
            }
        }

        public class ButtonClickedEvent
        {
            List<Action> m_Calls = new List<Action>();

            public void AddListener(Action call)
            {
                m_Calls.Add(call);
            }

            public void Invoke()
            {
                foreach (var call in m_Calls.ToArray())
                {
                    call();
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class EventSystem
    {
        /// <summary>
        /// Set here to a fresh instance from the start, unlike Unity, where current stays null
        /// until an EventSystem component in the scene is enabled.
        /// </summary>
        public static EventSystem current = new EventSystem();

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }
    }
}

namespace Cinemachine
{
    using UnityEngine;

    public class CinemachineComponentBase : MonoBehaviour
    {
    }

    /// <summary>
    /// Its pipeline components sit on its own object here.
    /// </summary>
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase
        {
            return GetComponent<T>();
        }
    }

    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public float m_AmplitudeGain;
        public float m_FrequencyGain;
    }
}
