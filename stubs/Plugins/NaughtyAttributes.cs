// Stand-in for the NaughtyAttributes plug-in's [Button] (an editor button for a method); not the real thing.
using System;

namespace NaughtyAttributes
{
    public class ButtonAttribute : Attribute
    {
        public ButtonAttribute(string text = null)
        {
        }
    }
}
