// Stands in for Candlelight UI's SimpleGradient (a colour gradient over a UI graphic): holds its colour; nothing is drawn.
using UnityEngine;
using UnityEngine.EventSystems;

namespace Candlelight.UI
{
    public class SimpleGradient : UIBehaviour
    {
        public Color BottomColor = Color.white;
    }
}
