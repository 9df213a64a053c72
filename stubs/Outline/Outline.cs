// Stand-in for the Quick Outline asset (Outline): a Behaviour that only keeps its mode; nothing is drawn.
public class Outline : UnityEngine.MonoBehaviour
{
    public enum Mode { OutlineAll, OutlineVisible, OutlineHidden, OutlineAndSilhouette, SilhouetteOnly }
    public Mode OutlineMode;
}
