// Stand-in for the ad service: it shows no ad; it logs each ad asked for and counts it.
public class MIBEVO_Show
{
    public static readonly MIBEVO_Show Instance = new MIBEVO_Show();

    public int asked;

    public void ShowNow()
    {
        asked++;
        UnityEngine.Debug.Log("Ad asked for (stand-in: no ad is shown)");
    }
}
