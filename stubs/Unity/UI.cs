// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems), sprites, textures, text assets and WWW.
// Values are kept; nothing is drawn. WWW does a real HTTP GET. Not the real engine.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture;
        /// <summary>
        /// Sprite.Create here ignores rect and pivot and keeps only the texture and its name,
        /// unlike Unity, whose sprite takes its bounds and pivot from them.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, name = texture.name };
    }

    public class Texture2D : Object
    {
        public int width, height;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Canvas : Behaviour { }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        readonly Task<byte[]> fetch;

        readonly string url;

        public WWW(string url)
        {
            this.url = url;
            // A failed or timed-out request gives an empty array, so text is "" and texture is 0
            // by 0; this stub has no error property, unlike Unity's WWW, which reports the failure
            // there.
            fetch = Task.Run(async () =>
            {
                try { return await client.GetByteArrayAsync(url); }
                catch (Exception) { return new byte[0]; }
            });
        }

        /// <summary>The host's frames keep no wall-clock pace, so a fetch is done by the frame that asks (within its timeout).</summary>
        public bool isDone => fetch.Wait(TimeSpan.FromSeconds(6));
        public string text => System.Text.Encoding.UTF8.GetString(fetch.Result);

        /// <summary>The fetched PNG's size, read from its header.</summary>
        public Texture2D texture
        {
            get
            {
                var b = fetch.Result;
                int Int(int at) => b.Length < at + 4 ? 0 : b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
                return new Texture2D { width = Int(16), height = Int(20), name = url.Substring(url.LastIndexOf('/') + 1) };
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() { foreach (var c in calls.ToArray()) Engine.Guard(() => c()); }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IDropHandler { void OnDrop(PointerEventData eventData); }
}
