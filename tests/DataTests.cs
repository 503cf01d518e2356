using System.Reflection;

/// <summary>The start-up load, in this process: the start runs with no commands, then what each loader took in from Resources/ is counted.</summary>
public class DataTests
{
	[Fact]
	public void StartUpLoadReadsEveryDataFile()
	{
		Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(Path.GetTempPath(), "sc-data-" + Guid.NewGuid().ToString("N")));
		Assert.Equal(0, SceneStart.Run(new StringReader(""), TextWriter.Null));
		Assert.Empty(UnityEngine.Debug.errors);

		Assert.Equal(8, DiseaseLab.masterTechs.Count);
		Assert.Equal(3, WorldLab.masterCountries.Count);
		Assert.Equal(2, WorldLab.masterAirRoutes.Count);
		Assert.Equal(2, WorldLab.masterSeaRoutes.Count);
		Assert.Equal(10, GovActionsLab.masterGovActionList.Count);
		Assert.Equal(8, ActiveAbilitiesLab.GetMasterAllActiveAbilities().Count);
		Assert.Equal(9, CustomScenario.eventCatagories.Count);
		Assert.Equal(14, CustomScenario.sortedEventVariables.Count);
		var english = (Dictionary<string, string>)typeof(CLocalisationManager).GetField("mpCurrentLanguage", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Assert.True(english.Count > 700, english.Count + " English texts");
		Assert.Equal("Scenario Name", CLocalisationManager.GetText("UI_Scenario_Name"));
	}
}
