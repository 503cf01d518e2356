/*
 * Holds the shared state of one game: countries, diseases, vehicles, bonus icons, news, popups and
 * per-tick change lists. It also offers the operations game logic calls on that state. Initialise
 * fills a World from country and route text, stores it in the static instance, and builds fresh
 * event and government-action managers, which LoadEvents and LoadGovernmentActions then rely on.
 * GameUpdate and EventUpdate advance two separate turn counters and hand the work to the abstract
 * DoGameUpdate and to the event manager. Many Add or Update methods only append to lists that
 * callers read through the matching Get method and empty with the matching Clear method.
 */
using BravoVel;
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class World
{
    /// <summary>
    /// The setter moves diseaseTurn and the shadow counter _dt2 by the same delta, so they stay
    /// equal; only SetDiseaseTurn moves one without the other. Example: with both at 5, DiseaseTurn
    /// = 7 makes both 7; SetDiseaseTurn(9) then gives 9 and 7, and CheckDiseaseTurn returns false.
    /// </summary>
    public int DiseaseTurn
    {
        get
        {
            return diseaseTurn;
        }
        set
        {
            int delta = value - diseaseTurn;
            diseaseTurn += delta;
            _dt2 += delta;
        }
    }
    public static World Initialise(World world, Scenario scenario, string countryText, string routeText, string countryOrderText)
    {
        // Non-empty country or route data on the scenario replaces the passed-in text; a null
        // scenario or empty data keeps the passed-in defaults.
        if (scenario != null && !string.IsNullOrEmpty(scenario.countryData))
        {
            countryText = scenario.countryData;
        }
        if (scenario != null && !string.IsNullOrEmpty(scenario.routeData))
        {
            routeText = scenario.routeData;
        }
        instance = world;
        DataImporter.ImportWorld(world, countryText, routeText, countryOrderText);
        world.isSpeedRun = false;
        world.scenarioEventRestriction = false;
        world.scenarioScoreMultiplier = 1f;
        world.isScenario = false;
        world.trackedHordes.Clear();
        world.eventManager = new GameEventManager();
        Debug.Log("EVENT MANAGER CREATED");
        world.governmentActionManager = new GovernmentActionManager();
        // Both population totals are rebuilt from zero as sums of every country's original counts,
        // each taken after that country's Initialise call.
        world.totalPopulation = 0L;
        world.apeTotalPopulation = 0L;
        foreach (Country country in world.countries)
        {
            country.Initialise();
            world.totalPopulation += country.originalPopulation;
            world.apeTotalPopulation += country.apeOriginalPopulation;
        }
        // The world total is kept at least 1 even when every country reports no population; the
        // ape total has no such floor.
        if (world.totalPopulation < 1L)
        {
            world.totalPopulation = 1L;
        }
        Vehicle.ResetCounter(0);
        BonusIcon.ResetCounter(0);
        world.testWinGame = false;
        return world;
    }
    /// <summary>
    /// Resets turn state and empties most collections. DiseaseTurn is set through the property, so
    /// _dt2 moves with it and CheckDiseaseTurn stays true. totalPopulation returns to 1, not 0.
    /// </summary>
    public virtual void Clear()
    {
        countries.Clear();
        eventTurn = 0;
        DiseaseTurn = 0;
        totalPopulation = 1L;
        testWinGame = false;
        winner = null;
        gameWon = false;
        gameEnded = false;
        turnsUntilGameEnd = 0;
        dynamicNewsSeen.Clear();
        diseases.Clear();
        news.Clear();
        popupMessages.Clear();
        vehicles.Clear();
        bonusIcons.Clear();
        createdForts.Clear();
        destroyedForts.Clear();
        fortCountries.Clear();
        firedEvents.Clear();
        nexusCountries.Clear();
        trackedHordes.Clear();
        updatedLabs.Clear();
        updatedCastles.Clear();
        updatedCoopLabs.Clear();
        countryTransferPipes.Clear();
    }
    public void LoadDynamicNews(string newsData)
    {
        dynamicNews = DataImporter.ImportDynamicNews(newsData);
    }
    public void LoadEvents(string eventData = null, GameEvent.EEventDiseaseType eventType = GameEvent.EEventDiseaseType.STANDARD, bool allowAchievements = false, string categories = null)
    {
        eventManager.LoadEvents(eventData, eventType, allowAchievements, categories);
    }
    public void LoadEvents(byte[] eventData, GameEvent.EEventDiseaseType eventType, bool allowAchievements, string categories = null)
    {
        eventManager.LoadEvents(eventData, eventType, allowAchievements, categories);
    }
    public void LoadGovernmentActions(string actionData, GovAction.SubGroupType actionType)
    {
        governmentActionManager.LoadActions(actionData, actionType);
    }
    /// <summary>
    /// Records the country in nexusCountries, a HashSet, so repeating the call for the same country
    /// adds nothing.
    /// </summary>
    public virtual void SetNexus(Disease forDisease, Country forCountry)
    {
        forDisease.SetNexus(forCountry);
        nexusCountries.Add(forCountry);
        LocalDisease localDisease = forDisease.GetLocalDisease(forCountry);
        // With fewer than one infected there, one healthy person is moved to seed the disease;
        // vampire diseases send that person to DEAD instead of INFECTED.
        if (localDisease.allInfected < 1L)
        {
            Debug.Log("INITIAL TRANSFER OF POP: " + forDisease.name + " in " + forCountry.name);
            if (forDisease.diseaseType == Disease.EDiseaseType.VAMPIRE)
            {
                forDisease.nexus.TransferPopulation(1.0, Country.EPopulationType.HEALTHY, forDisease, Country.EPopulationType.DEAD, 0.0);
            }
            else
            {
                forDisease.nexus.TransferPopulation(1.0, Country.EPopulationType.HEALTHY, forDisease, Country.EPopulationType.INFECTED, 0.0);
            }
        }
        // The TURBO cheat then moves every remaining healthy person in the nexus to infected.
        if (forDisease.HasCheat(Disease.ECheatType.TURBO))
        {
            forDisease.nexus.TransferPopulation((double)forDisease.nexus.totalHealthy, Country.EPopulationType.HEALTHY, forDisease, Country.EPopulationType.INFECTED, 0.0);
        }
    }
    /// <summary>
    /// Seeds like SetNexus but always into INFECTED with no vampire case, and the country is not
    /// added to nexusCountries.
    /// </summary>
    public void SetSecondNexus(Disease forDisease, Country forCountry)
    {
        forDisease.secondNexus = forCountry;
        LocalDisease localDisease = forDisease.GetLocalDisease(forCountry);
        if (localDisease.allInfected < 1L)
        {
            Debug.Log("INITIAL TRANSFER OF POP: " + forDisease.name + " in " + forCountry.name);
            forDisease.secondNexus.TransferPopulation(1.0, Country.EPopulationType.HEALTHY, forDisease, Country.EPopulationType.INFECTED, 0.0);
        }
        if (forDisease.HasCheat(Disease.ECheatType.TURBO))
        {
            forDisease.secondNexus.TransferPopulation((double)forDisease.secondNexus.totalHealthy, Country.EPopulationType.HEALTHY, forDisease, Country.EPopulationType.INFECTED, 0.0);
        }
    }
    public virtual void CheckAndUpdateNexus(Disease forDisease, Country forCountry)
    {
    }
    public Disease GetDisease(int id)
    {
        // Out-of-range ids, including negatives, log a message and return null instead of
        // throwing, so callers must handle null.
        if (id < 0 || id >= diseases.Count)
        {
            Debug.Log("Invalid disease access");
            return null;
        }
        return diseases[id];
    }
    public void EventUpdate()
    {
        DoEventUpdate(eventTurn + 1);
    }
    public void DoEventUpdate(int turn)
    {
        eventTurn = turn;
        // The disease evaluated first rotates with the turn. Example: with 3 diseases and turn 4
        // the order is indices 1, 2, 0. With no diseases the loop body never runs, so the modulo
        // by zero is never reached.
        for (int i = 0; i < diseases.Count; i++)
        {
            eventManager.Evaluate(this, diseases[(i + eventTurn) % diseases.Count]);
        }
    }
    public void GameUpdate()
    {
        // Advances the turn through the property, keeping _dt2 in step, before the subclass
        // updates for the new turn.
        int dt = DiseaseTurn + 1;
        DiseaseTurn = dt;
        DoGameUpdate(dt);
    }
    public abstract void StartSimulation();
    public abstract void DoGameUpdate(int turn);
    public abstract void UseActiveAbility(EAbilityType abilityType, Disease disease, IList<Vector3> positions, IList<Country> targetCountries, int presetInt = -1);
    public abstract Disease CreateDisease();
    public abstract Country CreateCountry();
    public void CheckGovernmentActions(Country forCountry)
    {
        governmentActionManager.CheckGovernmentActions(forCountry);
    }
    internal void SetDiseaseTurn(int toTurn)
    {
        diseaseTurn = toTurn;
    }
    internal bool CheckDiseaseTurn()
    {
        return diseaseTurn == _dt2;
    }
    public void AddDisease(Disease disease)
    {
        // The id is the index the disease is about to take, so ids match GetDisease lookups as
        // long as entries are never removed or reordered individually.
        disease.id = diseases.Count;
        disease.isSpeedRun = isSpeedRun;
        disease.Initialise();
        diseases.Add(disease);
    }
    public void AddCountry(Country country)
    {
        // Unlike AddDisease, Initialise runs before the index number is assigned; countryNumber is
        // the country's position in countries.
        country.Initialise();
        country.countryNumber = countries.Count;
        countries.Add(country);
    }
    public Country GetCountry(string id)
    {
        // Returns null when no country has the id; the int overload instead throws for an index
        // outside the list.
        return countries.Find((Country a) => a.id == id);
    }
    public Country GetCountry(int number)
    {
        return countries[number];
    }
    public void ShowGameEndMessage(Disease disease)
    {
        // The end message goes out both as a news item stamped with the current turn and as a
        // default popup.
        AddNewsItem(new IGame.NewsItem(disease.endMessageTitle, disease, null, 3));
        popupMessages.Add(new PopupMessage(disease.endMessageImage, disease.endMessageTitle, CGameManager.GetDisplayDate(), disease.endMessageText, disease, null, PopupMessage.PopupType.Default));
    }
    public void AddNewsItem(IGame.NewsItem newsItem)
    {
        // Overwrites any turn already on the item with the current DiseaseTurn.
        newsItem.turn = DiseaseTurn;
        news.Add(newsItem);
    }
    public List<IGame.NewsItem> GetNewsItems()
    {
        // Returns the live list rather than a copy, so changes callers make reach the world
        // directly.
        return news;
    }
    public void ClearNewsItems()
    {
        news.Clear();
    }
    public void AddVehicle(Vehicle vehicle)
    {
        vehicles.Add(vehicle);
    }
    public List<Vehicle> GetVehicles()
    {
        return vehicles;
    }
    public void ClearVehicles()
    {
        vehicles.Clear();
    }
    public Vehicle GetHordeFromCountry(Country country)
    {
        // Searches the static instance's tracked hordes, not this object's, and returns the first
        // horde currently in the country, or null.
        for (int i = 0; i < instance.trackedHordes.Count; i++)
        {
            Vehicle vehicle = instance.trackedHordes[i];
            if (vehicle.currentCountry == country)
            {
                return vehicle;
            }
        }
        return null;
    }
    public Vehicle GetHordeToCountry(Country country)
    {
        // Same search as GetHordeFromCountry, but it matches on destination.
        for (int i = 0; i < instance.trackedHordes.Count; i++)
        {
            Vehicle vehicle = instance.trackedHordes[i];
            if (vehicle.destination == country)
            {
                return vehicle;
            }
        }
        return null;
    }
    public void TrackHorde(Vehicle vehicle)
    {
        // Only zombie hordes are tracked; any other vehicle type is logged and ignored.
        if (vehicle.type == Vehicle.EVehicleType.ZombieHorde)
        {
            trackedHordes.Add(vehicle);
        }
        else
        {
            Debug.LogWarning("Unable to track vehicle : " + vehicle.type);
        }
    }
    public void TrackLabPlane(Vehicle vehicle)
    {
        // Only ape lab planes are accepted; other vehicles log a warning and are not tracked.
        if (vehicle.type == Vehicle.EVehicleType.Plane && vehicle.subType == Vehicle.EVehicleSubType.ApeLabPlane)
        {
            trackedLabPlanes.Add(vehicle);
        }
        else
        {
            Debug.LogWarning("Unable to track plane vehicle : " + vehicle.type);
        }
    }
    public void VehicleArrived(Vehicle vehicle, int presetInt = -1)
    {
        // The arrival is recorded for replays unless a replay is playing back or the vehicle is a
        // MiniFort.
        if (!CGameManager.game.IsReplayActive && vehicle.subType != Vehicle.EVehicleSubType.MiniFort)
        {
            CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.VEHICLE_ARRIVED, DiseaseTurn, eventTurn, null, vehicle.id);
        }
        // The destination processes the arrival before the vehicle is destroyed and dropped from
        // both tracking lists; Remove does nothing for a list the vehicle was not in.
        vehicle.destination.VehicleArrived(vehicle, presetInt);
        vehicle.Destroy();
        trackedHordes.Remove(vehicle);
        trackedLabPlanes.Remove(vehicle);
    }
    public void DroneStartCircling(Vehicle v)
    {
        if (!CGameManager.game.IsReplayActive)
        {
            CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.DRONE_CIRCLE, instance.DiseaseTurn, instance.eventTurn, v.actingDisease, v.id);
        }
        // After recording the replay event, the drone's subtype switches to circling.
        v.subType = Vehicle.EVehicleSubType.TargetingDrone_Circular;
    }
    public void DroneDestroyed(Vehicle v)
    {
        if (!CGameManager.game.IsReplayActive)
        {
            CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.DRONE_DESTROYED, instance.DiseaseTurn, instance.eventTurn, v.actingDisease, v.id);
        }
        Debug.Log("DRONE DESTROYED IN: " + v.destination.id);
        // A destroyed drone resets the acting disease's consume flag in its destination country
        // and adds 15 to the local vampire activity there.
        LocalDisease localDisease = v.actingDisease.GetLocalDisease(v.destination);
        localDisease.consumeFlag = 0;
        localDisease.localVampireActivity += 15f;
    }
    public void VehicleDisappeared(Vehicle vehicle)
    {
        // Unlike VehicleArrived, only trackedHordes is updated here.
        vehicle.Destroy();
        trackedHordes.Remove(vehicle);
    }
    public virtual void AddBonusIcon(BonusIcon bonusIcon)
    {
        // Stamps the icon with the turn on which it appeared.
        bonusIcon.bornTurn = DiseaseTurn;
        bonusIcons.Add(bonusIcon);
    }
    public List<BonusIcon> GetBonusIcons()
    {
        return bonusIcons;
    }
    public void ClearBonusIcons()
    {
        bonusIcons.Clear();
    }
    public bool ClickBonusIcon(BonusIcon bonusIcon, Disease clicker)
    {
        // Checks run in order: the owner collects its own icon; in co-op multiplayer any click
        // counts as the owner's; otherwise the clicker may steal it if CanSteal allows. Returns
        // true when one of these happened, and false after logging when the click had no effect.
        if (clicker == bonusIcon.disease)
        {
            clicker.OnBonusIconClicked(bonusIcon);
            return true;
        }
        if (CGameManager.IsCoopMPGame)
        {
            bonusIcon.disease.OnBonusIconClicked(bonusIcon);
            return true;
        }
        if (clicker.CanSteal(bonusIcon))
        {
            Debug.Log("Bonus icon: " + bonusIcon.id + " stolen by: " + clicker.id);
            clicker.StealBonusIcon(bonusIcon);
            return true;
        }
        Debug.Log("Bonus icon: " + bonusIcon.id + " clicked by: " + clicker.id + " - owner: " + ((bonusIcon.disease == null) ? "null" : bonusIcon.disease.id.ToString()) + " clicker: " + ((clicker == null) ? "null" : clicker.id.ToString()) + " but unable to steal");
        return false;
    }
    public void HideBonusIcon(BonusIcon bonusIcon)
    {
        bonusIcon.disease.OnBonusIconHidden(bonusIcon);
    }
    public void AddNeuraxBubble(Country inCountry, Disease disease)
    {
        AddBonusIcon(new BonusIcon(disease, inCountry, BonusIcon.EBonusIconType.NEURAX));
    }
    public void AddAchievement(EAchievement achievement)
    {
        // In a Tutorial game, achievements are dropped until the tutorial's "Free Play" section is
        // complete; other game types always record them.
        if (CGameManager.game != null && CGameManager.gameType == IGame.GameType.Tutorial)
        {
            if (!TutorialSystem.IsModuleSectionComplete("Free Play"))
            {
                return;
            }
        }
        achievements.Add(achievement);
    }
    public void ClearAchievements()
    {
        achievements.Clear();
    }
    public void UpdateApeLab(Country country)
    {
        // These Update methods only queue changed labs, castles and colonies in lists, so an entry
        // queued twice appears twice until the matching Clear method runs.
        updatedLabs.Add(country);
    }
    public void UpdateCoopLab(Country country)
    {
        updatedCoopLabs.Add(country);
    }
    public void UpdateCastle(LocalDisease ld)
    {
        updatedCastles.Add(ld);
    }
    public void ClearApeLabs()
    {
        updatedLabs.Clear();
    }
    public void ClearCoopLabs()
    {
        updatedCoopLabs.Clear();
    }
    public void ClearCastles()
    {
        updatedCastles.Clear();
    }
    public List<Country> GetUpdatedLabs()
    {
        return updatedLabs;
    }
    public List<Country> GetUpdatedCoopLabs()
    {
        return updatedCoopLabs;
    }
    public List<LocalDisease> GetUpdatedCastles()
    {
        return updatedCastles;
    }
    public void UpdateApeColony(Country country)
    {
        updatedColonies.Add(country);
    }
    public void ClearApeColonies()
    {
        updatedColonies.Clear();
    }
    public List<Country> GetUpdatedColonies()
    {
        return updatedColonies;
    }
    public void AddFort(Country country)
    {
        // A new fort goes into the live fortCountries list and into createdForts, which
        // GetCreatedForts reports until ClearForts.
        fortCountries.Add(country);
        createdForts.Add(country);
    }
    public void UpdateDestroyedForts()
    {
        // Destroyed forts are collected first and removed afterwards, because removing inside the
        // first loop would shift indices and skip entries. Each destroyed fort moves once from
        // fortCountries to destroyedForts.
        List<Country> destroyed = new List<Country>();
        for (int i = 0; i < fortCountries.Count; i++)
        {
            if (fortCountries[i].fortState == EFortState.FORT_DESTROYED)
            {
                destroyed.Add(fortCountries[i]);
            }
        }
        for (int j = 0; j < destroyed.Count; j++)
        {
            fortCountries.Remove(destroyed[j]);
            destroyedForts.Add(destroyed[j]);
        }
    }
    public Country[] GetCreatedForts()
    {
        // ToArray returns a snapshot that later list changes do not affect.
        return createdForts.ToArray();
    }
    public Country[] GetDestroyedForts()
    {
        return destroyedForts.ToArray();
    }
    public void ClearForts()
    {
        createdForts.Clear();
        destroyedForts.Clear();
    }
    public long GetTotalDead()
    {
        // Dead and infected totals are summed over diseases, while GetTotalHealthy sums over
        // countries.
        long totalKilled = 0L;
        for (int i = 0; i < diseases.Count; i++)
        {
            totalKilled += diseases[i].GetCurrentTotalKilled();
        }
        return totalKilled;
    }
    public long GetTotalInfected()
    {
        long totalControlledInfected = 0L;
        for (int i = 0; i < diseases.Count; i++)
        {
            totalControlledInfected += diseases[i].GetCurrentTotalControlledInfected();
        }
        return totalControlledInfected;
    }
    public long GetTotalHealthy()
    {
        long totalHealthy = 0L;
        for (int i = 0; i < countries.Count; i++)
        {
            totalHealthy += countries[i].totalHealthy;
        }
        return totalHealthy;
    }
    public void HordeKilled(Vehicle horde)
    {
        // Only a horde between countries (no current country but a last country) turns its apes
        // into ape dead in that last country. For each disease index, the count is capped at the
        // disease's horde stash, then subtracted from it. Example: 120 apes with a stash of 100
        // adds 100 dead and leaves a stash of 0.
        if (horde.currentCountry == null && horde.lastHordeCountry != null)
        {
            for (int i = 0; i < horde.apes.Length; i++)
            {
                long apeCount = horde.apes[i];
                if (apeCount > 0L)
                {
                    Disease disease = GetDisease(i);
                    if (apeCount > disease.apeHordeStash)
                    {
                        apeCount = disease.apeHordeStash;
                    }
                    horde.lastHordeCountry.TransferPopulation((double)apeCount, Country.EPopulationType.NONE, disease, Country.EPopulationType.APE_DEAD, 0.0);
                    disease.apeHordeStash -= apeCount;
                }
            }
        }
        // The horde is destroyed and untracked whether or not any apes were moved.
        VehicleDisappeared(horde);
    }
    public void ResetDroneData(Vehicle droneVehicle)
    {
        Disease actingDisease = droneVehicle.actingDisease;
        actingDisease.daysSinceGlobalDrone = 0;
        // The threshold grows by 4% and the int cast truncates it, so small values may not grow:
        // 20 * 1.04 = 20.8 becomes 20.
        actingDisease.droneThreshold = (int)(actingDisease.droneThreshold * 1.04f);
    }
    public void ChangeApeHordeCountry(Vehicle apeHorde, Country from, Country to)
    {
        // Leaving the horde's current country clears that country's moving flag, even when the
        // method then returns early for a horde with no ape array.
        if (from == apeHorde.currentCountry && from != null)
        {
            from.apeHordeMoving = false;
        }
        if (apeHorde.apes == null)
        {
            Debug.LogError("HORDE CHANGING COUNTRY WITH NO APES! ID " + apeHorde.id);
            return;
        }
        // The horde's arrays are indexed by disease id, matching GetDisease(i); disease slots with
        // no apes are left untouched.
        for (int i = 0; i < apeHorde.apes.Length; i++)
        {
            long apeCount = apeHorde.apes[i];
            if (apeCount > 0L)
            {
                float enteringDead = apeHorde.apesEnteringDead[i];
                float hordeRatio = apeHorde.apesHordeRatio[i];
                long stashed = apeHorde.apesStashed[i];
                Disease disease = GetDisease(i);
                if (from != null && to == null)
                {
                    // Leaving a country into transit: the count first loses apes that died there
                    // since the horde entered, scaled by hordeRatio. Example: 1000 apes, 300 dead
                    // now, 100 dead on entry and a ratio of 0.5 give 1000 - 200 * 0.5 = 900. Those
                    // apes are taken out of the country and, less the value TransferPopulation
                    // returns, added to the disease's horde stash.
                    LocalDisease localDisease = from.GetLocalDisease(disease);
                    apeCount = (long)(apeCount - Mathf.Max(0f, localDisease.apeDeadPopulation - enteringDead) * hordeRatio);
                    stashed = apeCount;
                    stashed = (long)(stashed - from.TransferPopulation((double)stashed, Country.EPopulationType.APE_INFECTED, disease, Country.EPopulationType.NONE, 0.0));
                    disease.apeHordeStash += stashed;
                }
                else if (from == null && to != null)
                {
                    // Arriving from transit: the stashed apes are placed in the country, its
                    // current ape dead count becomes the baseline for the next departure, and the
                    // stash is paid back and zeroed.
                    to.TransferPopulation((double)stashed, Country.EPopulationType.NONE, disease, Country.EPopulationType.APE_INFECTED, 0.0);
                    LocalDisease toLocalDisease = to.GetLocalDisease(disease);
                    enteringDead = toLocalDisease.apeDeadPopulation;
                    disease.apeHordeStash -= stashed;
                    stashed = 0L;
                }
                else if (from != null && to != null)
                {
                    // Direct country-to-country move: the same death adjustment as leaving, then
                    // the apes taken from the source, less TransferPopulation's return value, are
                    // added to the destination, whose dead count becomes the new baseline.
                    LocalDisease fromLocalDisease = from.GetLocalDisease(disease);
                    apeCount = (long)(apeCount - Mathf.Max(0f, fromLocalDisease.apeDeadPopulation - enteringDead) * hordeRatio);
                    long movedApes = apeCount;
                    movedApes = (long)(movedApes - from.TransferPopulation((double)movedApes, Country.EPopulationType.APE_INFECTED, disease, Country.EPopulationType.NONE, 0.0));
                    to.TransferPopulation((double)movedApes, Country.EPopulationType.NONE, disease, Country.EPopulationType.APE_INFECTED, 0.0);
                    LocalDisease toLocalDisease = to.GetLocalDisease(disease);
                    enteringDead = toLocalDisease.apeDeadPopulation;
                }
                // When both countries are null, no branch runs and the values are written back
                // unchanged.
                apeHorde.apesHordeRatio[i] = hordeRatio;
                apeHorde.apesEnteringDead[i] = enteringDead;
                apeHorde.apes[i] = apeCount;
                apeHorde.apesStashed[i] = stashed;
            }
        }
    }
    public void EvolveRandomTech(Disease disease, string[] randomTech, Country country)
    {
        Technology technology = disease.EvolveRandomTech(randomTech);
        if (technology != null)
        {
            disease.mutatedThisTurn = true;
            StringParameter diseaseName = new StringParameter("disease.name", null);
            StringParameter techName = new StringParameter(null, technology.name);
            // string.Format only replaces {0} with the grid type, leaving the %s markers in place
            // for ParameterisedString and its parameters.
            string text = string.Format("%s has mutated and developed the %s {0} without using DNA points", technology.gridType);
            ParameterisedString parameterisedString = new ParameterisedString(text, new StringParameter[]
            {
                diseaseName,
                techName
            });
            ParameterisedString title = new ParameterisedString(string.Format("%s {0} mutated", technology.gridType), new StringParameter[]
            {
                techName
            });
            // In single player the popup always appears, with its own image for vampire diseases;
            // in multiplayer only the local player's disease gets one.
            if (!CGameManager.IsMultiplayerGame)
            {
                string image = "popup_disease";
                if (disease.diseaseType == Disease.EDiseaseType.VAMPIRE)
                {
                    image = "vamp_shadow_plague";
                }
                popupMessages.Add(new PopupMessage(image, title, CGameManager.GetDisplayDate(), parameterisedString, disease, country, PopupMessage.PopupType.Default));
            }
            else if (disease == CNetworkManager.network.LocalPlayerInfo.disease)
            {
                popupMessages.Add(new PopupMessage("Mp_popup_disease", title, CGameManager.GetDisplayDate(), parameterisedString, disease, country, PopupMessage.PopupType.Default));
            }
        }
    }
    public void DeEvolveRandomTech(Disease disease)
    {
        Technology technology = disease.DeEvolveRandomTech(null);
        if (technology != null)
        {
            disease.mutatedThisTurn = true;
            StringParameter diseaseName = new StringParameter("disease.name", null);
            StringParameter techName = new StringParameter(null, technology.name);
            // Unlike EvolveRandomTech, title and text are built from a fixed prefix plus the grid
            // type, and a Warning popup is added only when the disease is the local player's.
            ParameterisedString title = new ParameterisedString("MP_Mutation_Devolve_" + technology.gridType + "_Title", new StringParameter[]
            {
                techName
            });
            ParameterisedString parameterisedString = new ParameterisedString("MP_Mutation_Devolve_" + technology.gridType + "_Text", new StringParameter[]
            {
                diseaseName,
                techName
            });
            if (disease == CNetworkManager.network.LocalPlayerInfo.disease)
            {
                popupMessages.Add(new PopupMessage("Mp_popup_disease", title, CGameManager.GetDisplayDate(), parameterisedString, disease, null, PopupMessage.PopupType.Warning));
            }
        }
    }
    [NonSerialized]
    public List<Country> countries = new List<Country>();
    [NonSerialized]
    public List<Disease> diseases = new List<Disease>();
    [NonSerialized]
    public List<IGame.NewsItem> news = new List<IGame.NewsItem>();
    [NonSerialized]
    public List<PopupMessage> popupMessages = new List<PopupMessage>();
    [NonSerialized]
    public GameEventManager eventManager;
    [NonSerialized]
    public GovernmentActionManager governmentActionManager;
    [NonSerialized]
    public List<Country> createdForts = new List<Country>();
    [NonSerialized]
    public List<Country> destroyedForts = new List<Country>();
    [NonSerialized]
    public List<Country> fortCountries = new List<Country>();
    [NonSerialized]
    public List<Country> updatedLabs = new List<Country>();
    [NonSerialized]
    public List<Country> updatedCoopLabs = new List<Country>();
    [NonSerialized]
    public List<Country> updatedColonies = new List<Country>();
    [NonSerialized]
    public List<LocalDisease> updatedCastles = new List<LocalDisease>();
    [NonSerialized]
    public List<Vampire> destroyedVampires = new List<Vampire>();
    [NonSerialized]
    public Disease winner;
    public bool scenarioEventRestriction;
    public bool isScenario;
    public bool isSpeedRun;
    public long startDate;
    /// <summary>
    /// Private, so callers reach vehicles only through AddVehicle, GetVehicles and ClearVehicles.
    /// </summary>
    private List<Vehicle> vehicles = new List<Vehicle>();
    public List<BonusIcon> bonusIcons = new List<BonusIcon>();
    public List<DynamicNewsItem> dynamicNews = new List<DynamicNewsItem>();
    public List<string> dynamicNewsSeen = new List<string>();
    public List<EAchievement> achievements = new List<EAchievement>();
    public HashSet<Country> nexusCountries = new HashSet<Country>();
    public float scenarioScoreMultiplier = 1f;
    public long totalPopulation = 1L;
    public long apeTotalPopulation = 1L;
    public int landRoutesMult = 11;
    internal bool testWinGame;
    public bool gameWon;
    public bool gameEnded;
    public IGame.EndGameResult gameEndResult;
    public int turnsUntilGameEnd;
    public int eventTurn;
    private int diseaseTurn;
    /// <summary>
    /// Shadow of diseaseTurn, moved only by the DiseaseTurn setter; CheckDiseaseTurn compares the
    /// two.
    /// </summary>
    private int _dt2;
    internal IDictionary<string, IDictionary<int, int>> firedEvents = new Dictionary<string, IDictionary<int, int>>();
    internal List<Vehicle> trackedHordes = new List<Vehicle>();
    internal List<Vehicle> trackedLabPlanes = new List<Vehicle>();
    internal IDictionary<int, Country.PopulationPipe> countryTransferPipes = new Dictionary<int, Country.PopulationPipe>();
    /// <summary>
    /// Set by Initialise; the horde lookups and drone methods read this static reference rather
    /// than the current object.
    /// </summary>
    public static World instance;
}
