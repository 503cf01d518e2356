/*
 * Runs the single-player world. It builds single-player disease and country objects, advances the
 * first disease each turn and decides when the game ends, who won and the score. It also carries
 * out active abilities by spawning travelling vehicles or calling methods on a country's local
 * disease. In tutorial games, OnTutorialComplete schedules later modules by storing a target turn
 * in the turnsToTrigger fields. DoGameUpdate compares each field with DiseaseTurn, fires the
 * module and resets the field to -1. StartSimulation registers this world with the tutorial system
 * and clears the schedule, and OnTutorialModeExit clears it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SPWorld: World, BravoVel.ITutorial
{
    /// <summary>
    /// Each trigger field holds -1 when nothing is scheduled; otherwise it holds the DiseaseTurn on
    /// which its tutorial module should fire.
    /// </summary>
    int turnsToTrigger3B = -1;
    int turnsToTrigger5A = -1;
    int turnsToTrigger7A = -1;
    int turnsToTrigger8A = -1;
    int turnsToTrigger9A = -1;
    int turnsToTrigger10A = -1;
    int turnsToTrigger11A = -1;
    int turnsToTrigger19A = -1;
    int turnsToTrigger22A = -1;
    int turnsToTrigger25A = -1;
    int turnsToTrigger27A = -1;

    public override Disease CreateDisease()
    {
        return new SPDisease();
    }

    public override Country CreateCountry()
    {
        return new SPCountry();
    }

    /// <summary>
    /// Only tutorial games are filtered here; every other game type passes straight to the base
    /// implementation.
    /// </summary>
    public override void AddBonusIcon(BonusIcon bonusIcon)
    {
        // In tutorial, no bonus icons are allowed to be added before 3B is done
        if (CGameManager.gameType == IGame.GameType.Tutorial && GetTotalInfected() < 2)
            return;
        base.AddBonusIcon(bonusIcon);
    }

    public override void DoGameUpdate(int turn)
    {
        // The turn is stored first so that every trigger comparison below is made against the
        // current turn.
        DiseaseTurn = turn;

        // Only the first disease is advanced and judged for the end of the game, so diseases must
        // hold at least one entry.
        Disease primeDisease = diseases[0];

        // Scheduled tutorial modules are only checked while the tutorial system reports state 1.
        if (CGameManager.gameType == IGame.GameType.Tutorial && BravoVel.TutorialSystem.Instance.TutorialState == 1)
        {
            // Module 3B is driven by the infected count rather than a turn number; once
            // CheckModule activates it, the active and complete checks stop this block from
            // running again on later turns.
            if (GetTotalInfected() >= 2 && !BravoVel.TutorialSystem.IsModuleActive("3B") && !BravoVel.TutorialSystem.IsModuleComplete("3B"))
            {
                SPDisease tDisease = (SPDisease)GetDisease(0);
                tDisease.numInfectBubblesWithoutTouch++;

                // The icon is placed in the first country, in list order, whose local disease has
                // any infected.
                Country tCountry = countries.Find(c => tDisease.GetLocalDisease(c).allInfected > 0);
                BonusIcon tBonusIcon = new BonusIcon(tDisease, tCountry, BonusIcon.EBonusIconType.INFECT);
                // This icon's delay is set to zero, while the DNA icon added for 5A keeps whatever
                // default BonusIcon gives it.
                tBonusIcon.delay = 0.0f;
                AddBonusIcon(tBonusIcon);

                // The game is paused so the player can act on the bubble before time moves on.
                CGameManager.SetPaused(true);

                BravoVel.TutorialSystem.CheckModule(() => true, "3B"); // This is activated here so that we dont kickstart the tutorial until the first dna bubble is beoing shown.
            }
            // This is a separate if, not part of the chain below, so 5A can fire on the same turn
            // as one of the later modules.
            if (turnsToTrigger5A != -1 && turnsToTrigger5A == DiseaseTurn)
            {
                SPDisease tDisease = (SPDisease)GetDisease(0);
                // The bubble counters and the showing flag are updated before the icon is added,
                // so the disease already counts the bubble when it appears.
                tDisease.numDNABubbles++;
                tDisease.numDNABubblesWithoutTouch++;
                tDisease.dnaBubbleShowing = true;

                Country tCountry = countries.Find(c => tDisease.GetLocalDisease(c).allInfected > 0);
                AddBonusIcon(new BonusIcon(tDisease, tCountry, BonusIcon.EBonusIconType.DNA));

                BravoVel.TutorialSystem.CheckModule(() => true, "5A");

                // The trigger is reset so that the module fires only once.
                turnsToTrigger5A = -1;
            }

            // From here on the checks form an else-if chain, so at most one of 7A to 27A fires per
            // turn, in the order written.
            if (turnsToTrigger7A != -1 && turnsToTrigger7A == DiseaseTurn)
            {
                BravoVel.TutorialSystem.CheckModule(() => true, "7A", true);

                turnsToTrigger7A = -1;
            }
            else if (turnsToTrigger8A != -1 && turnsToTrigger8A == DiseaseTurn)
            {
                CGameManager.SetPaused(true);

                BravoVel.TutorialSystem.CheckModule(() => true, "8A");

                turnsToTrigger8A = -1;
            }
            else if (turnsToTrigger9A != -1 && turnsToTrigger9A == DiseaseTurn)
            {
                CGameManager.SetPaused(true);

                BravoVel.TutorialSystem.CheckModule(() => true, "9A");

                turnsToTrigger9A = -1;
            }
            else if (turnsToTrigger11A != -1 && turnsToTrigger11A == DiseaseTurn &&
                     !BravoVel.TutorialSystem.IsModuleActive(string.Empty) &&
                     BravoVel.TutorialSystem.IsModuleSectionComplete("Controlling Time/Pausing") &&
                     !BravoVel.TutorialSystem.IsModuleSectionComplete("Evolving a Tech"))
            {
                BravoVel.TutorialSystem.CheckModule(() => true, "11A", true);

                turnsToTrigger11A = -1;
            }
            else if (turnsToTrigger19A != -1 && turnsToTrigger19A == DiseaseTurn &&
                     !BravoVel.TutorialSystem.IsModuleActive(string.Empty))
            {
                // 19A waits for 500,000 infected; below that it is pushed back 10 turns. For
                // example, at turn 40 with 300,000 infected it is rescheduled for turn 50.
                if (GetTotalInfected() >= 500000)
                {
                    BravoVel.TutorialSystem.CheckModule(() => true, "19A", true);

                    turnsToTrigger19A = -1;
                }
                else
                    turnsToTrigger19A = DiseaseTurn + 10;
            }
            else if (turnsToTrigger22A != -1 && turnsToTrigger22A == DiseaseTurn &&
                     !BravoVel.TutorialSystem.IsModuleActive(string.Empty) &&
                     !BravoVel.TutorialSystem.IsModuleSectionComplete("ZoomIn/Out"))
            {
                // When the camera is already zoomed in (factor 0.5 or less), 22A is marked
                // complete and 23A is shown instead. With no camera instance neither module is
                // shown, but the trigger is still cleared below.
                if (Camera_Zoom.instance != null && Camera_Zoom.instance.ZoomFactor <= 0.5f)
                {
                    BravoVel.TutorialSystem.MarkModuleComplete("22A");
                    BravoVel.TutorialSystem.CheckModule(() => true, "23A", true);
                }
                else if(Camera_Zoom.instance != null && Camera_Zoom.instance.ZoomFactor > 0.5f)
                {
                    BravoVel.TutorialSystem.CheckModule(() => true, "22A", true);
                }

                turnsToTrigger22A = -1;
            }
            else if (turnsToTrigger25A != -1 && turnsToTrigger25A == DiseaseTurn &&
                     !BravoVel.TutorialSystem.IsModuleActive(string.Empty) &&
                     !BravoVel.TutorialSystem.IsModuleSectionComplete("News Screen"))
            {
                CGameManager.SetPaused(true);
                BravoVel.TutorialSystem.CheckModule(() => true, "25A", true);

                turnsToTrigger25A = -1;
            }
            else if (turnsToTrigger27A != -1 && turnsToTrigger27A == DiseaseTurn &&
                     !BravoVel.TutorialSystem.IsModuleComplete("27A"))
            {
                // The disease name is put into module 29A's localised text before 27A starts, so
                // later text can name the player's disease.
                BravoVel.TutorialSystem.SetLocalisedDictionary("29A", new Dictionary<string, string>() { { "disease", diseases[0].name } });
                
                CGameManager.SetPaused(true);
                BravoVel.TutorialSystem.CheckModule(() => true, "27A", true);

                turnsToTrigger27A = -1;
            }
        }

        // End-of-game rules only apply after turn 10; before that the disease is simply advanced.
        if (DiseaseTurn > 10)
        {
            // gameEnd starts true and only the ongoing-play branches below set it false. For
            // example, a standard disease with no infected left, 3 or more healthy and days still
            // remaining keeps it true with win false, which is a loss.
            bool gameEnd = true;
            bool win = false;
            bool zombieWin = false;
            bool zombieLoss = false;
            bool vampWin = false;
            bool vampLoss = false;
            bool dna = false;

            // Victory-tech path: the tech is evolved, the countdown is above 10, infected plus
            // dead reach 100%, there is no cure flag and more than 5 quiet turns have passed. The
            // countdown is set to 3 and reduced to 2 below, so for a standard disease the win
            // lands two turns later when it reaches 0.
            if (!string.IsNullOrEmpty(primeDisease.victoryTechId) && primeDisease.IsTechEvolved(primeDisease.victoryTechId)
                    && primeDisease.daysToGameWin > 10 && (primeDisease.globalInfectedPercent + primeDisease.globalDeadPercent) >= 1.0f && !primeDisease.cureFlag && primeDisease.recentEventCounter > 5)
            {
                gameEnd = true;
                // dna is true only on the turn it is set, so the victory-tech score branch is used
                // only if the game also ends on that turn.
                dna = true;
                primeDisease.daysToGameWin = 3;
                ShowGameEndMessage(primeDisease);
            }

            if (primeDisease.daysToGameWin < 10) // stop delaying after the delay has passed
                primeDisease.recentEventCounter = 0;

            // After turn 10 the countdown drops by one every turn, whether or not the victory tech
            // is evolved.
            primeDisease.daysToGameWin--;

            // plague - if infected <3 and healthy < 3 the game ends. 
            // necroa - infected and healthy == 0 and (dead cure or full income) or infected and zombies == 0
            if (primeDisease.diseaseType == Disease.EDiseaseType.NECROA)
            {
                // Necroa wins when no infected and no healthy remain, and loses when no infected
                // and no zombies remain; any other state keeps the game going.
                if (primeDisease.totalInfected == 0 && primeDisease.totalHealthy == 0)
                {
                    gameEnd = true;
                    win = zombieWin = true;
                }
                else if (primeDisease.totalInfected == 0 && primeDisease.totalZombie == 0)
                {
                    gameEnd = true;
                    zombieLoss = true;
                }
                else
                {
                    gameEnd = false;
                }
            }
            else if (primeDisease.diseaseType == Disease.EDiseaseType.VAMPIRE)
            {
                // Vampire win needs fewer than 1 healthy and either no infected or the shadow day
                // done. Loss needs zero infected, zombies and horde stash, so a vampire in transit
                // counted in the stash prevents a loss.
                vampWin = primeDisease.totalHealthy  < 1 && (primeDisease.totalInfected < 1 || primeDisease.shadowDayDone);
                vampLoss = primeDisease.totalInfected == 0 && primeDisease.totalZombie == 0 && primeDisease.vampireHordeStash == 0;
                gameEnd = (vampWin || vampLoss);
                win = vampWin;
            }
            else if (primeDisease.totalInfected < 3 && primeDisease.totalHealthy < 3)
            {
                gameEnd = true;
                win = true;
            }
            else if (primeDisease.daysToGameWin <= 0)
            {
                gameEnd = true;
                win = true;
            }
            else if (primeDisease.totalInfected > 0)
            {
                gameEnd = false;
            }

            // Unless the game is won, any tracked horde still on the map postpones the end until
            // it has been processed.
            bool hasHordesLeft = false;
            if(!win && trackedHordes.Count > 0)
            {
                hasHordesLeft = true;
            }
            
            if (gameEnd && !hasHordesLeft)
            {
                // Starting at -1 means any score of 0 or more makes the prime disease the winner.
                long maxScore = -1;

                // The zombie result flags are written only for a disease whose zday has happened;
                // the vampire flags are written only for vampire diseases.
                if (primeDisease.zdayOrDone)
                {
                    primeDisease.zombieWin = zombieWin;
                    primeDisease.zombieLoss = zombieLoss;
                }

                if (primeDisease.diseaseType == Disease.EDiseaseType.VAMPIRE)
                {
                    primeDisease.vampireWin = vampWin;
                    primeDisease.vampireLoss = vampLoss;
                }
                
                long score = 0;

                // Scoring: the victory-tech path counts controlled infected plus killed, or killed
                // alone if the tech is not evolved. Neurax counts controlled infected plus killed,
                // and every other type counts killed plus zombies.
                if (dna)
                {
                    if (primeDisease.IsTechEvolved(primeDisease.victoryTechId))
                    {
                        score = primeDisease.totalControlledInfected + primeDisease.totalKilled;
                    }
                    else
                    {
                        score = primeDisease.totalKilled;
                    }
                }
                else if (primeDisease.diseaseType == Disease.EDiseaseType.NEURAX)
                {
                    score = primeDisease.totalControlledInfected + primeDisease.totalKilled;
                }
                else
                {
                    score = primeDisease.totalKilled + primeDisease.totalZombie;
                }

                if (score > maxScore)
                {
                    maxScore = score;
                    winner = primeDisease;
                }

                // On a loss the winner is cleared, even though a score was computed.
                if (!win)
                    winner = null;

                gameWon = win;

                // The first ending turn sets the countdown: 5 turns if zday has happened or the
                // disease is a vampire, otherwise 0. Each later ending turn reduces it by one
                // until it reaches 0.
                if (!gameEnded)
                {
                    if (primeDisease.zdayOrDone)
                    {
                        turnsUntilGameEnd = 5;
                    }
                    else if (primeDisease.isVampire)
                    {
                        turnsUntilGameEnd = 5;
                    }
                    else
                        turnsUntilGameEnd = 0;
                }
                else if (turnsUntilGameEnd > 0)
                    turnsUntilGameEnd--;

                gameEnded = true;
            }
            else
            {
                // While the game continues, the disease gets the turn number, one more quiet turn
                // on its counter and its per-turn update.
                primeDisease.turnNumber = DiseaseTurn;
                primeDisease.recentEventCounter++;
                primeDisease.GameUpdate();

            }
        }
        else
        {
            primeDisease.turnNumber = DiseaseTurn;
            primeDisease.recentEventCounter++;
            primeDisease.GameUpdate();
        }
    }

    /// <summary>
    /// targetCountries[0] and positions[0] are the source, and [1] the destination for moving
    /// abilities. A presetInt of 0 or more replaces the randomly chosen count for horde and neurax
    /// plane sizes.
    /// </summary>
    public override void UseActiveAbility(EAbilityType abilityType, Disease disease, IList<Vector3> positions, IList<Country> targetCountries, int presetInt = -1)
    {
        switch (abilityType)
        {
            case EAbilityType.zombie_horde:
                {
                    // Of the abilities here, only the zombie horde spends evolution points.
                    int abilityCost = CGameManager.GetActiveAbilityCost(abilityType, disease);
                    disease.SpendEvoPoints(abilityCost);

                    Vehicle v = Vehicle.Create();
                    v.type = Vehicle.EVehicleType.ZombieHorde;
                    v.subType = Vehicle.EVehicleSubType.Normal;
                    v.SetRoute(targetCountries[0], targetCountries[1], positions[0], positions[1]);

                    LocalDisease localDisease = targetCountries[0].GetLocalDisease(disease);
                    int numberZombies = 0;
                    if (presetInt >= 0)
                    {
                        numberZombies = presetInt;
                    }
                    else
                    {
                        // Horde size is scaled by a random 0.5 to 2.0 and capped when it exceeds
                        // 75% of local zombies. Example: size 100 at 1.5 gives 150; with 180
                        // zombies the cap is 135, so it drops to max(1, 81) and 81 zombies leave.
                        float desiredZombies = disease.hordeSize * ModelUtils.FloatRand(0.5f, 2.0f);
                        if (desiredZombies > localDisease.zombie * 0.75f)
                            desiredZombies = Mathf.Max(1, localDisease.zombie * 0.45f);

                        numberZombies = Mathf.FloorToInt(desiredZombies);
                    }

                    // The event is recorded only outside replay playback, so that replaying does
                    // not add the same event again.
                    if (!CGameManager.game.IsReplayActive)
                    {
                        CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.ZOMBIE_HORDE, World.instance.DiseaseTurn, World.instance.eventTurn, disease, targetCountries[0].id + ":" + targetCountries[1].id + ":" + numberZombies);
                    }

                    v.AddZombies(disease, numberZombies);

                    AddVehicle(v);
                    TrackHorde(v);
                }

                break;
            case EAbilityType.neurax:
                {
                    Vehicle v = Vehicle.Create();
                    v.type = Vehicle.EVehicleType.Airplane;
                    v.subType = Vehicle.EVehicleSubType.Neurax;
                    v.SetRoute(targetCountries[0], targetCountries[1], positions[0], positions[1]);

                    LocalDisease localDisease = targetCountries[0].GetLocalDisease(disease);

                    int infectCount = 0;
                    if (presetInt >= 0)
                    {
                        infectCount = presetInt;
                    }
                    else
                    {
                        // The count is infectedPercent times a random 5 to 1000, plus 4, capped at
                        // a quarter of the infected population. Example: 0.5 × 200 + 4 = 104, but
                        // 300 infected caps it at 75.
                        infectCount = Mathf.FloorToInt(Mathf.Min((float)(localDisease.infectedPercent * ModelUtils.IntRand(5, 1000) + 4), (float)(localDisease.infectedPopulation / 4)));
                    }

                    v.AddInfected(disease, infectCount);

                    if (!CGameManager.game.IsReplayActive)
                    {
                        CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.NEURAX_PLANE, World.instance.DiseaseTurn, World.instance.eventTurn, disease, targetCountries[0].id + ":" + targetCountries[1].id + ":" + infectCount);
                    }

                    AddVehicle(v);
                }

                break;
            case EAbilityType.move:
                {
                    Vehicle v = Vehicle.Create();
                    v.type = Vehicle.EVehicleType.ZombieHorde;

                    Country currentCountry = targetCountries[0];
                    Country newCountry = targetCountries[1];
                    // The achievement is granted every time apes are moved.
                    AddAchievement(EAchievement.A_thetraveller);

                    // Leaving a country dissolves its ape colony, and the horde subtype records
                    // whether a colony was left behind.
                    if (currentCountry.hasApeColony)
                    {
                        currentCountry.ChangeApeColonyStateF(EApeColonyState.APE_COLONY_NONE);
                        v.subType = Vehicle.EVehicleSubType.ApeHorde;
                    }
                    else
                    {
                        v.subType = Vehicle.EVehicleSubType.ApeHordeNoColony;
                    }

                    v.SetRoute(currentCountry, newCountry, positions[0], positions[1]);

                    currentCountry.apeHordeMoving = true;

                    LocalDisease localDisease = currentCountry.GetLocalDisease(disease);

                    localDisease.apeStatusRampage = 0;
                    localDisease.apeRampageCounter = 0;

                    long amount = localDisease.apeInfectedPopulation;
                    long totalPop = amount + localDisease.apeHealthyPopulation + localDisease.apeDeadPopulation;

                    // The total is clamped to 1 so the division below cannot divide by zero when
                    // the country has no apes.
                    if (totalPop < 1)
                        totalPop = 1;

                    // This is integer division: it gives 1 only when every ape is infected, and 0
                    // otherwise. For example, 50 / (50 + 10 + 0) = 0.
                    long reduction = amount / totalPop;

                    long deadAmount = localDisease.apeDeadPopulation;

                    v.AddApes(disease, amount, deadAmount, reduction);

                    AddVehicle(v);
                    TrackHorde(v);
                }

                break;
            case EAbilityType.create_colony:
                {
                    LocalDisease localDisease = targetCountries[0].GetLocalDisease(disease);
                    localDisease.CreateApeColony(positions[0]);
                }

                break;
            case EAbilityType.rampage:
                {
                    LocalDisease localDisease = targetCountries[0].GetLocalDisease(disease);
                    localDisease.UseApeRampage();
                }

                break;
            case EAbilityType.bloodrage:
                {
                    AddAchievement(EAchievement.A_heartofdarkness);
                    LocalDisease localDisease = targetCountries[0].GetLocalDisease(disease);
                    localDisease.UseBloodRage();
                }

                break;
            case EAbilityType.vampiretravel:
                {
                    Country currentCountry = targetCountries[0];
                    Country newCountry = targetCountries[1];
                    // If no vampire is found near the chosen position, nothing happens: no
                    // vehicle, achievement or population change.
                    Vampire closest = disease.GetClosestVampire(currentCountry, positions[0]);
                    if (closest != null)
                    {

                        Vehicle v = Vehicle.Create();
                        v.type = Vehicle.EVehicleType.ZombieHorde;

                        AddAchievement(EAchievement.A_batmobile);

                        LocalDisease localDisease = newCountry.GetLocalDisease(disease);
                        // The subtype depends on whether the destination country has a living
                        // castle and castle return speed is above 0.
                        bool hasCastle = disease.castleReturnSpeed > 0 && localDisease.castleState == ECastleState.CASTLE_ALIVE;

                        v.SetRoute(currentCountry, newCountry, positions[0], positions[1]);

                        LocalDisease localDisease2 = currentCountry.GetLocalDisease(disease);
                        v.subType = (hasCastle ? Vehicle.EVehicleSubType.VampireHome : Vehicle.EVehicleSubType.VampireNoCastle);
                        v.actingDisease = disease;
                        v.AddVampire(closest);
                        // The vampire is detached from any country while travelling. One zombie
                        // leaves the source population and the stash goes up by one, which the
                        // vampire loss check counts.
                        closest.currentCountry = null;
                        currentCountry.TransferPopulation(1, Country.EPopulationType.ZOMBIE, disease, Country.EPopulationType.NONE, 0);
                        disease.vampireHordeStash++;
                        localDisease2.localVampireActivity += 0.1f;

                        AddVehicle(v);
                        TrackHorde(v);
                    }
                }
                break;
            case EAbilityType.castle:
                {
                    LocalDisease localDisease = targetCountries[0].GetLocalDisease(disease);
                    localDisease.CreateCastle(positions[0]);
                }

                break;
        }
    }

    public override void StartSimulation()
    {
        Disease primeDisease = diseases[0];
        if (primeDisease.diseaseType == Disease.EDiseaseType.SIMIAN_FLU)
        {
            // Simian setup works on the starting country, filling its ape healthy population with
            // the original ape count.
            Country country = primeDisease.nexus;
            primeDisease.GetLocalDisease(country).apeHealthyPopulation = country.apeOriginalPopulation;

            // Ape homeland costs three less than regular homeland so cancel that bit out if
            // it's poverty
            if (country.poverty && primeDisease.difficulty > 0)
            {
                primeDisease.wealthy -= 0.1f;
            }

            // In the USA, difficulty 0 or 1 gains 0.15 wealthy, difficulty 2 gains 0.05, and
            // higher difficulties gain nothing.
            if (country.id == "usa")
            {
                if (primeDisease.difficulty < 2)
                {
                    primeDisease.wealthy += 0.15f;
                }
                else if (primeDisease.difficulty < 3)
                {
                    primeDisease.wealthy += 0.05f;
                }
            }
            // In central_africa, difficulty 2 and above lowers cold by 0.1.
            if (country.id == "central_africa")
            {
                if (primeDisease.difficulty > 1)
                {
                    primeDisease.cold -= 0.1f;
                }
            }

            // Every country sets up its simian state for the prime disease before play begins.
            for (int i = 0; i < countries.Count; i++)
            {
                countries[i].InitialiseSimian(primeDisease);
            }
        }
        else
        {
            primeDisease.FindSuperCureCountry();
        }

        // isVampire is derived once here and then read by the end-of-game countdown.
        primeDisease.isVampire = primeDisease.diseaseType == Disease.EDiseaseType.VAMPIRE;

        BravoVel.TutorialSystem.RegisterInterface(this); // Has to be here because .StartSimulation is only called once per game.

        // All triggers are cleared so a new game never inherits a schedule from a previous one.
        turnsToTrigger3B = -1;
        turnsToTrigger5A = -1;
        turnsToTrigger7A = -1;
        turnsToTrigger8A = -1;
        turnsToTrigger9A = -1;
        turnsToTrigger10A = -1;
        turnsToTrigger11A = -1;
        turnsToTrigger19A = -1;
        turnsToTrigger22A = -1;
        turnsToTrigger25A = -1;
        turnsToTrigger27A = -1;
    }

    #region ITutorial Implementation
    public void OnTutorialBegin(BravoVel.Tutorial.Module withModule)
    {
    }

    /// <summary>
    /// Each completed module schedules the next one relative to the current turn. For example,
    /// completing 4B on turn 20 makes 5A fire on turn 27.
    /// </summary>
    public void OnTutorialComplete(BravoVel.Tutorial.Module completedModule)
    {
        switch (completedModule.Name)
        {
            // After 2A the game is paused and 3A is checked at once, with no turn delay.
            case "2A":
                {
                    CGameManager.SetPaused(true);
                    BravoVel.TutorialSystem.CheckModule(() => true, "3A");
                }
                break;
            case "3A":
                {
                    turnsToTrigger3B = DiseaseTurn + 4;
                }
                break;
            case "4B":
                {
                    turnsToTrigger5A = DiseaseTurn + 7;
                }
                break;
            case "6A":
                {
                    turnsToTrigger7A = DiseaseTurn + 10;
                }
                break;
            case "7B":
                {
                    turnsToTrigger8A = DiseaseTurn + 2;
                }
                break;
            case "8A":
                {
                    turnsToTrigger9A = DiseaseTurn + 2;
                }
                break;
            case "9A":
                turnsToTrigger10A = DiseaseTurn + 3;
                break;

        }
        

        // This runs after every module completion, so each completion while both sections are done
        // sets these four triggers again from the current turn.
        if (BravoVel.TutorialSystem.IsModuleSectionComplete("Introduction") &&
            BravoVel.TutorialSystem.IsModuleSectionComplete("Getting DNA"))
        {
            turnsToTrigger11A = DiseaseTurn + 9;
            turnsToTrigger19A = DiseaseTurn + 10;
            turnsToTrigger22A = DiseaseTurn + 15;
            turnsToTrigger25A = DiseaseTurn + 15;
        }

        // 27A is scheduled only once all nine teaching sections are complete and Free Play is not.
        if (BravoVel.TutorialSystem.IsModuleSectionComplete("Introduction") &&
            BravoVel.TutorialSystem.IsModuleSectionComplete("Getting DNA") &&
            BravoVel.TutorialSystem.IsModuleSectionComplete("Evolving a Tech") &&
            BravoVel.TutorialSystem.IsModuleSectionComplete("Controlling Time/Pausing") &&
            BravoVel.TutorialSystem.IsModuleSectionComplete("Infecting New Country") &&
            BravoVel.TutorialSystem.IsModuleSectionComplete("Country Info") &&
            BravoVel.TutorialSystem.IsModuleSectionComplete("ZoomIn/Out") &&
            BravoVel.TutorialSystem.IsModuleSectionComplete("News Screen") &&
            BravoVel.TutorialSystem.IsModuleSectionComplete("World/Cure") &&
            !BravoVel.TutorialSystem.IsModuleSectionComplete("Free Play"))
        {
            turnsToTrigger27A = DiseaseTurn + 3;
        }
    }

    public void OnTutorialSkip(BravoVel.Tutorial.Module skippedModule)
    {
    }

    /// <summary>
    /// Leaving tutorial mode cancels every pending trigger, so no module fires afterwards.
    /// </summary>
    public void OnTutorialModeExit(BravoVel.Tutorial.Module currentModule)
    {
        turnsToTrigger3B = -1;
        turnsToTrigger5A = -1;
        turnsToTrigger7A = -1;
        turnsToTrigger8A = -1;
        turnsToTrigger9A = -1;
        turnsToTrigger10A = -1;
        turnsToTrigger11A = -1;
        turnsToTrigger19A = -1;
        turnsToTrigger22A = -1;
        turnsToTrigger25A = -1;
        turnsToTrigger27A = -1;
    }

    public void OnTutorialSuspend(BravoVel.Tutorial.Module currentModule)
    {
    }

    public void OnTutorialResume(BravoVel.Tutorial.Module currentModule)
    {
    }
    #endregion
}
