// Stand-in for Unity's Standard Assets (cross-platform input, the third person character, image
// effects and the pause menu), with the members this game's scripts call.
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine
{
    public static partial class Engine
    {
        static partial void ResetStandardAssets() => CrossPlatformInputManager.Reset();
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>Virtual buttons, held by the host.</summary>
    public static class CrossPlatformInputManager
    {
        public enum ActiveInputMethod { Keyboard, Touch }

        static readonly System.Collections.Generic.HashSet<string> held = new System.Collections.Generic.HashSet<string>();
        public static ActiveInputMethod activeInputMethod { get; private set; }

        internal static void Reset() { held.Clear(); activeInputMethod = ActiveInputMethod.Keyboard; }
        public static void SwitchActiveInputMethod(ActiveInputMethod method) => activeInputMethod = method;
        public static bool GetButton(string name) => held.Contains(name);
        public static void SetButtonDown(string name) => held.Add(name);
        public static void SetButtonUp(string name) => held.Remove(name);
    }
}

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class ThirdPersonUserControl : MonoBehaviour
    {
        bool menuShown;

        public bool Fire1Pressed => CrossPlatformInputManager.GetButton("Fire1");
        public bool Fire2Pressed => CrossPlatformInputManager.GetButton("Fire2");

        /// <summary>Shows or hides the menus: the alpha of ControlsToBind's and MusicMainMenu's canvas groups.</summary>
        public bool MenuShown
        {
            get => menuShown;
            set
            {
                menuShown = value;
                foreach (var menu in new[] { "ControlsToBind", "MusicMainMenu" })
                {
                    var group = GameObject.Find(menu)?.GetComponent<CanvasGroup>();
                    if (group != null) { group.alpha = value ? 1f : 0f; }
                }
            }
        }
    }

    public class ThirdPersonCharacter : MonoBehaviour
    {
        public float m_MoveSpeedMultiplier = 1f;
        public float m_JumpPower = 12f;
        public void ChangeSpeed(float speed) => m_MoveSpeedMultiplier = speed;
        public void ChangeJump(float jumpPower) => m_JumpPower = jumpPower;
    }
}

public class ImageEffectBase : MonoBehaviour
{
    public Shader shader;
    Material m_Material;
    protected Material material => m_Material ??= new Material(shader);
}

public class PauseMenu : MonoBehaviour
{
    public bool m_MenuOn = true;
    public void MenuOff() => m_MenuOn = false;
}
