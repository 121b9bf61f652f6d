// A stand-in for the Unity engine's sound, animation, UI and video components, and for TextMeshPro.
// Nothing is drawn or heard: each keeps the values that the scripts set, for the host to show.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// A blank placeholder: a name and no sound.
    /// </summary>
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Animator : Component
    {
        public readonly Dictionary<string, bool> values = new Dictionary<string, bool>();

        public void SetTrigger(string name)
        {
            values[name] = true;
        }

        public void SetBool(string name, bool value)
        {
            values[name] = value;
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void RemoveListener(UnityAction call) => calls.Remove(call);

        public void Invoke() => new List<UnityAction>(calls).ForEach(call => call());
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0) => new List<UnityAction<T0>>(calls).ForEach(call => call(arg0));
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Component
    {
        public float value;
    }

    public class Scrollbar : Component
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => current;
            set
            {
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ScrollRect : Component
    {
        public float verticalNormalizedPosition = 1;
    }

    public class Toggle : Component
    {
        public bool isOn;
    }
}

namespace UnityEngine.Video
{
    /// <summary>
    /// A blank placeholder: a length in seconds and no pictures.
    /// </summary>
    public class VideoClip : Object
    {
        public double length;
    }

    /// <summary>
    /// Plays its clip in the frame loop and raises loopPointReached once the clip's length has played.
    /// </summary>
    public class VideoPlayer : MonoBehaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler loopPointReached;
        public VideoClip clip;
        public double time;

        void Update()
        {
            if (time < clip.length)
            {
                time += Time.deltaTime;
                if (time >= clip.length)
                {
                    loopPointReached?.Invoke(this);
                }
            }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
    }

    public class TMP_Dropdown : UnityEngine.Component
    {
        public int value;
    }

    public abstract class TMP_InputValidator : UnityEngine.ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }

    public class TMP_InputField : UnityEngine.Component
    {
        public string text = "";
        public int caretPosition;
        public TMP_InputValidator inputValidator;

        /// <summary>
        /// A typed character goes to the validator, which writes the text itself.
        /// </summary>
        public void Append(char ch)
        {
            inputValidator.Validate(ref text, ref caretPosition, ch);
        }
    }
}
