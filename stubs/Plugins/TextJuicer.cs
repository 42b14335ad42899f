// Stand-in for the BrunoMikoski TextJuicer plug-in (animated text); not the real thing.
// TextComponent is the Text it animates, set in the scene; nothing is animated here.
using UnityEngine;
using UnityEngine.UI;

namespace BrunoMikoski.TextJuicer
{
    public class JuicedText : MonoBehaviour
    {
        public Text TextComponent;
    }
}
