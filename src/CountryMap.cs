using UnityEngine;
using System.Collections.Generic;
using System;

//This class manages clicks on the Country View map, identifying the correct country on the map and switching to that country.
public class CountryMap : MonoBehaviour {

    public event Action<string> onSelectCountry;

    //For getting the correct country given an x,y of the map
    public Camera mainCam;
    public Transform[] tapObjs;

    public static CountryMap instance;
    private Dictionary<string, CountryRender> countryRenderDict = new Dictionary<string, CountryRender>();

    private CountryRender currentCountryRender;

    /// <summary>
    /// Keys render objects by GameObject name; a duplicate name keeps the last one found.
    /// </summary>
    private void Awake()
    {
        instance = this;
        var countryRenders = GetComponentsInChildren<CountryRender>();
        for (int i = 0, n = countryRenders.Length; i < n; i++)
        {
            countryRenderDict[countryRenders[i].name] = countryRenders[i];
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException if no child CountryRender is named after the country id.
    /// </summary>
    public void Select(CountryData country)
    {
        if (currentCountryRender != null)
        {
            currentCountryRender.Unselect();
        }
        currentCountryRender = countryRenderDict[country.id.value];
        currentCountryRender.Select();
    }

    //PUBLIC function for clicking on the map.
    public void ProcessClick(Vector2 inputPos)
    {
        //hide any old taps
        for (int i = 0; i < tapObjs.Length; i++)
        {
            tapObjs[i].gameObject.SetActive(false);
        }

        //raycast from the position of touch to world (WorldMap layer)
        RaycastHit rch;
        int ctr = 0;
        int groupCtr = 0;
        bool success = false;
        float angle = 45.0f;
        float rad = 0;
        int MAX_GROUP = 2;
        float initialRad = 8;

        Vector2 inputOffset = Vector2.zero;
        // Probes the exact point first, then points on rings around it, and stops at the first hit
        // on the WorldMap layer.
        while (groupCtr < MAX_GROUP && !success)
        {
            // Probe 0 has no offset; later probes sit at angle rad on a circle of radius
            // initialRad, starting at 8 units.
            if (ctr > 0)
            {
                inputOffset = new Vector2(Mathf.Sin(Mathf.Deg2Rad * rad) * initialRad, Mathf.Cos(Mathf.Deg2Rad * rad) * initialRad);
            }
            Ray ray = mainCam.ScreenPointToRay(inputPos + inputOffset);
            Vector3 rayPos = mainCam.ScreenToWorldPoint(inputPos + inputOffset);
            rayPos.z = -2;
            // Each probe uses its own marker, so tapObjs must hold at least as many entries as
            // probes are made.
            tapObjs[ctr].position = rayPos;
            tapObjs[ctr].gameObject.SetActive(true);
            if (Physics.Raycast(ray, out rch, 500, 1 << LayerMask.NameToLayer("WorldMap")))
            {
                if (onSelectCountry != null)
                {
                    onSelectCountry(rch.transform.name);//this is the name of the country gameobject in the world
                }
                success = true;
            }

            // Steps 45 degrees after each offset probe, so 8 probes make a full ring.
            if (ctr > 0)
            {
                rad += angle;
            }

            // True at ctr 8 and 16: each ends a ring, and the second ends the loop as a miss since
            // MAX_GROUP is 2; with the rings from ctr 1 to 8 and 9 to 16, at most 17 probes are made.
            if (ctr > 1 && (ctr + 1) % 8 == 1)
            {
                groupCtr++;
                initialRad = initialRad + 5;
                rad += 22;
            }

            ctr++;
        }

    }
}
