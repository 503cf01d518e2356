/*
 * Edits one sea route as seen from a given country: the other country's name, an on/off pair of
 * buttons, and a days field shown only while the route is on. It is set up through CustomInit
 * rather than Init, and Refresh needs both fields set first. The click handlers change the route
 * directly, mark the current scenario dirty and raise the change event.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_Comp_SeaRoute : UIScenarioEditor_CompCore
{
	public TextMeshProUGUI titleLbl;
	public Button offBtn;
	public Button onBtn;
	public GameObject off_offInd;
	public GameObject off_onInd;
	public GameObject on_offInd;
	public GameObject on_onInd;
	public TMP_InputField daysIpt;
	[Header("On")]
	public ColorBlock onColBlk;
	[Header("Off")]
	public ColorBlock offColBlk;

	public SeaRoute seaRoute { get; private set; }
	public CountryData currentCountry;

	private void Awake()
	{
		daysIpt.onEndEdit.AddListener(OnEndEdit);
	}

	// No PROPERTY for Initialisation

	//Called once to setup the components
	public override void Init(Property property) 
	{
		
	}

	//Called once to setup the components
	public void CustomInit(SeaRoute seaRoute, CountryData currentCountry)
	{
		this.seaRoute = seaRoute;
		this.currentCountry = currentCountry;
		Refresh();
	}

	//Called everytime the component gets flipped to.
	public override void Refresh()
	{
		// Picks the route's other end. For a route between A and B viewed from B, country1 and
		// country2 are compared by id and A is shown.
		CountryData country = (seaRoute.country1.id.value == currentCountry.id.value) ? seaRoute.country2 : seaRoute.country1;
		titleLbl.text = (country == null) ? string.Empty : CLocalisationManager.GetText(ScenarioCreator.instance.currentScenario.worldLab.FindCountryById(country.id.value).title.value);
		
		bool isOn = seaRoute.isOn;
		on_offInd.SetActive(!isOn);
		on_onInd.SetActive(isOn);
		
		// The off button's indicators are the inverse of the on button's, so exactly one side
		// looks selected.
		off_offInd.SetActive(isOn);
		off_onInd.SetActive(!isOn);

		// The selected side's button gets the "on" colours and the other side gets the "off"
		// colours.
		onBtn.colors = isOn ? onColBlk : offColBlk;
		offBtn.colors = !isOn ? onColBlk : offColBlk;

		daysIpt.gameObject.SetActive(seaRoute.isOn);
		daysIpt.text = seaRoute.days.ToString();
	}

	private void OnEndEdit(string text)
	{
		text = text.Trim();
		
		int val = 0;
		// Non-numeric text leaves days unchanged, and Refresh then puts the stored value back in
		// the field. A successful edit marks the scenario dirty but doesn't raise the change
		// event.
		if (Int32.TryParse(text, out val))
		{
			seaRoute.days = val;
			ScenarioCreator.instance.currentScenario.SetDirty();
		}
		Refresh();
	}

	/// <summary>
	/// Sets the state, marks the scenario dirty, redraws, and only then notifies listeners, so they
	/// see the updated route.
	/// </summary>
	public void DoClickOn()
	{
		seaRoute.isOn = true;
		ScenarioCreator.instance.currentScenario.SetDirty();
		Refresh();
		TriggerOnChange();
	}


	public void DoClickOff()
	{
		seaRoute.isOn = false;
		ScenarioCreator.instance.currentScenario.SetDirty();
		Refresh();
		TriggerOnChange();
	}

	public override void ClickInfo()
	{
		WindowManager.instance.OpenWindowOverlay<CompInfoWindow>(new CompInfoWindowParams
			{
				message = CLocalisationManager.GetText("Help_Sea_Destination")
			}
		);
	}
}
