/// <summary>
/// Takes a multiplayer snapshot of one disease against a rival, splitting its infected people into
/// counts that are shared with the rival and counts held by it alone.
/// </summary>
public class MPGameStats : GameStats
{
    public ulong totalUninfected = 0;
    public ulong totalShared = 0;
    public ulong totalSingleInfected = 0;
    public ulong totalUncontrolledInfected = 0;
    public int geneticDomination = 0;

    public MPGameStats(Disease disease, Disease other = null) : base(disease, other)
    {

        // Without a rival disease, an error is logged and every split total stays zero.
        if (other == null)
        {
            UnityEngine.Debug.LogError("other disease is null");
            return;
        }

        // The rival's uncontrolled infected is capped at this disease's controlled infected so the
        // subtraction below cannot go negative. For example, with 100 controlled and 150 rival
        // uncontrolled, temp is 100 and totalSingleInfected is 0.
        ulong temp = (ulong)other.GetCurrentTotalUncontrolledInfected();
        if (temp > (ulong)disease.totalControlledInfected)
            temp = (ulong)disease.totalControlledInfected;

        totalUninfected = (ulong)disease.totalUninfected;
        totalUncontrolledInfected = (ulong)disease.GetCurrentTotalUncontrolledInfected();
        totalShared = totalUncontrolledInfected + temp;
        totalSingleInfected = (ulong)disease.totalControlledInfected - temp;

        if (CGameManager.IsCoopMPGame)
        {
            geneticDomination = (disease as CoopDisease).currentScore;
        }
    }
}
