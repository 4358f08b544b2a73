// Stand-in for Unity's UI and TextMeshPro: only the members that src/ and the start call.
namespace UnityEngine.UI
{
    public class Button : Component
    {
        public ClickEvent onClick = new ClickEvent();

        public class ClickEvent
        {
            System.Action listeners;
            public void AddListener(System.Action call) => listeners += call;
            public void Invoke() => listeners?.Invoke();
        }
    }

    public class InputField : Component { public string text; }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component { public string text; }
}
