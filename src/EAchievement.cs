/// <summary>
/// Achievements the world can award; event outcomes name them in XML.
/// </summary>
public enum EAchievement
{
	A_BottleSmasher,
	A_thetraveller,
	A_heartofdarkness,
	A_batmobile,
	A_luckofthedevil
}
