/*
 * Loads events from XML, and each call to Evaluate checks every loaded event against one disease
 * and fires the ones that pass. The checks run in a fixed order: fired-count limit, turns since
 * the disease's last event, disease type, disease conditions, then a random country that meets the
 * country and local conditions. Firing raises a per-event, per-disease count in world.firedEvents,
 * which later limit checks and EventsFired conditions read. It then runs the outcomes through an
 * IF/ELSEIF/ELSE chain. Conditions and effects reach game objects by reflection on public
 * properties and fields, converting between numbers, bools, enums and text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Holds the loaded events and, each event turn, fires those whose conditions a disease meets.
/// Conditions and effects name public fields or properties of the disease, country or local
/// disease (the CamelCaseID of an EventVariable).
/// </summary>
public class GameEventManager
{
	/// <summary>
	/// Evaluate walks the events in load order. An earlier event's fired count and counter reset
	/// are therefore already visible to later events in the same call.
	/// </summary>
	public List<GameEvent> events = new List<GameEvent>();

	/// <summary>
	/// Adds the events of an events.txt: the XML that EventsLab.Export writes, a Data root holding
	/// GameEvents/GameEvent elements. Null or empty data adds nothing. Unless allowAchievements is
	/// set, the outcomes' achievements are dropped. eventType and categories do not change how the
	/// events are read.
	/// </summary>
	public void LoadEvents(string eventData, GameEvent.EEventDiseaseType eventType, bool allowAchievements, string categories = null)
	{
		if (string.IsNullOrEmpty(eventData))
		{
			return;
		}

		AllEvents allEvents;
		// Events are added only after a full parse, so an exception from malformed XML leaves the
		// list unchanged.
		XmlSerializer serial = new XmlSerializer(typeof(AllEvents));
		using (StringReader reader = new StringReader(eventData))
		{
			allEvents = (AllEvents)serial.Deserialize(reader);
		}
		// gameEvents can be null when the XML has no events list, and this guard keeps the loop
		// below from throwing.
		if (allEvents.gameEvents == null)
		{
			return;
		}

		foreach (GameEvent gameEvent in allEvents.gameEvents)
		{
			// Achievements are cleared on the deserialized outcomes before they join the list, so
			// ApplyOutcome's HasValue test later skips them.
			if (!allowAchievements && gameEvent.eventOutcomes != null)
			{
				foreach (EventOutcome outcome in gameEvent.eventOutcomes)
				{
					outcome.achievement = null;
				}
			}
			// Events are appended, not replaced, so loading two files keeps both. Events with the
			// same name then share one fired count in world.firedEvents.
			events.Add(gameEvent);
		}
	}

	public void LoadEvents(byte[] eventData, GameEvent.EEventDiseaseType eventType, bool allowAchievements, string categories = null)
	{
		// Bytes are read as UTF-8. A null array maps to null and so adds nothing.
		LoadEvents(eventData == null ? null : Encoding.UTF8.GetString(eventData), eventType, allowAchievements, categories);
	}

	/// <summary>
	/// Fires, in order, every event the disease may fire now: under its limit (-1 is none), at
	/// least recentEventCounter turns since the disease's last event, of a listed disease type,
	/// with its disease conditions met and, if it has local conditions, a country meeting them
	/// (one is picked at random).
	/// </summary>
	public void Evaluate(World world, Disease disease)
	{
		foreach (GameEvent gameEvent in events)
		{
			// Any negative limit skips this check. With limit 1 and one recorded firing for this
			// disease, the event is skipped.
			if (gameEvent.limit >= 0 && GetFiredCount(world, gameEvent.name, disease) >= gameEvent.limit)
			{
				continue;
			}
			// An event needing 3 is skipped while the disease's counter is at 2.
			if (disease.recentEventCounter < gameEvent.recentEventCounter)
			{
				continue;
			}
			// A null TypeCondition allows every disease type.
			if (gameEvent.typeCondition != null && !gameEvent.typeCondition.types.Contains(disease.diseaseType))
			{
				continue;
			}
			// Disease conditions are checked here without a country, so a COUNTRY or LOCALDISEASE
			// target reads as no value.
			if (!DiseaseConditionMet(gameEvent.diseaseCondition, world, disease, null))
			{
				continue;
			}

			Country country = null;
			// A country is picked only when the event has country or local parameter conditions.
			// Otherwise outcomes run with a null country, and ApplyOutcome skips country and local
			// effects.
			if (HasConditions(gameEvent.localCondition == null ? null : gameEvent.localCondition.parameterConditions) || HasConditions(gameEvent.countryCondition == null ? null : gameEvent.countryCondition.parameterConditions))
			{
				List<Country> candidates = new List<Country>();
				// Every country is tested, so a local random roll is drawn separately for each
				// country.
				foreach (Country c in world.countries)
				{
					if (LocalConditionMet(gameEvent.localCondition, world, disease, c) && CountryConditionMet(gameEvent.countryCondition, world, disease, c))
					{
						candidates.Add(c);
					}
				}
				// If no country matches, the event does not fire and its count is not raised.
				if (candidates.Count == 0)
				{
					continue;
				}
				// One matching country is drawn at random, using an index from ModelUtils.IntRand
				// between 0 and Count - 1.
				country = candidates[ModelUtils.IntRand(0, candidates.Count - 1)];
			}

			Fire(gameEvent, world, disease, country);
		}
	}

	/// <summary>
	/// Records the firing first, optionally resets the disease's recent-event counter, then runs
	/// the outcomes in array order.
	/// </summary>
	private void Fire(GameEvent gameEvent, World world, Disease disease, Country country)
	{
		IDictionary<int, int> counts;
		// firedEvents maps an event name to a map from disease id to the number of firings. The
		// inner map is created on the first firing.
		if (!world.firedEvents.TryGetValue(gameEvent.name, out counts))
		{
			counts = new Dictionary<int, int>();
			world.firedEvents[gameEvent.name] = counts;
		}
		int fired;
		// TryGetValue leaves fired at 0 for a disease with no entry, so the first firing stores 1.
		counts.TryGetValue(disease.id, out fired);
		counts[disease.id] = fired + 1;

		// The reset happens before the outcomes run. Any later event in the same Evaluate pass
		// with a positive RecentEventCounter is then blocked.
		if (gameEvent.resetRecentEventCounter)
		{
			disease.recentEventCounter = 0;
		}

		// An event with no outcomes still counts as fired, because the count was stored above.
		if (gameEvent.eventOutcomes == null)
		{
			return;
		}

		// An IF starts a chain; its ELSEIF and ELSE outcomes run only while no branch of the
		// chain has run. ALWAYS (and NONE) outcomes always run.
		bool branchTaken = false;
		foreach (EventOutcome outcome in gameEvent.eventOutcomes)
		{
			switch (outcome.logicalOp)
			{
				// IF both reads and sets branchTaken, so each IF starts a fresh chain even after
				// an earlier chain took a branch. For example, with IF (false), ELSEIF (true),
				// ELSE: the ELSEIF runs and the ELSE is skipped.
				case EventOutcome.ELogicalOp.IF:
					branchTaken = OutcomeConditionMet(outcome, world, disease, country);
					if (!branchTaken)
					{
						continue;
					}
					break;
				case EventOutcome.ELogicalOp.ELSEIF:
					// The short-circuit || tests the ELSEIF's conditions only when no branch has
					// run yet, so its random rolls are not drawn otherwise.
					if (branchTaken || !OutcomeConditionMet(outcome, world, disease, country))
					{
						continue;
					}
					branchTaken = true;
					break;
				case EventOutcome.ELogicalOp.ELSE:
					// ELSE has no conditions of its own; it runs when nothing earlier in the chain
					// has run.
					if (branchTaken)
					{
						continue;
					}
					branchTaken = true;
					break;
			}

			// A chance of N runs the outcome one time in N.
			if (outcome.chance > 1 && ModelUtils.IntRand(1, outcome.chance) != 1)
			{
				continue;
			}
			// branchTaken is set before the chance roll. A taken branch that loses its roll still
			// blocks the ELSEIF and ELSE outcomes after it.
			ApplyOutcome(outcome, world, disease, country);
		}
	}

	/// <summary>
	/// Applies an outcome's parts in a fixed order: disease effects, country and local effects,
	/// popup, news, achievement, game end message, then debug log.
	/// </summary>
	private void ApplyOutcome(EventOutcome outcome, World world, Disease disease, Country country)
	{
		if (outcome.diseaseEffect != null)
		{
			// The disease is SELF here. If no country was picked, COUNTRY and LOCALDISEASE targets
			// read as null and are left unset.
			ApplyEffects(outcome.diseaseEffect.parameterEffects, disease, disease, country);
			if (outcome.diseaseEffect.evolveRandomTech)
			{
				world.EvolveRandomTech(disease, outcome.diseaseEffect.randomTech, country);
			}
			if (outcome.diseaseEffect.deEvolveRandomTech)
			{
				world.DeEvolveRandomTech(disease);
			}
			if (!string.IsNullOrEmpty(outcome.diseaseEffect.function))
			{
				// The function runs after the parameter effects and tech changes, so it sees their
				// results.
				CallFunction(outcome.diseaseEffect.function, disease, country);
			}
		}

		// Country and local effects need the country picked in Evaluate. With none, they are
		// skipped without a warning.
		if (country != null)
		{
			if (outcome.countryEffect != null)
			{
				ApplyEffects(outcome.countryEffect.parameterEffects, country, disease, country);
				if (outcome.countryEffect.apeLabStatus.HasValue)
				{
					country.ChangeApeLabState = outcome.countryEffect.apeLabStatus.Value;
				}
			}
			if (outcome.localEffect != null)
			{
				// Local effects use the disease's local disease in this country as SELF.
				ApplyEffects(outcome.localEffect.parameterEffects, disease.GetLocalDisease(country), disease, country);
			}
		}

		if (outcome.popupTitle != null || outcome.popupMessage != null)
		{
			// A title or a message alone is enough to show a popup. A missing PopupType becomes
			// Default.
			PopupMessage.PopupType popupType = outcome.popupType.HasValue ? outcome.popupType.Value : PopupMessage.PopupType.Default;
			world.popupMessages.Add(new PopupMessage(outcome.popupIcon, outcome.popupTitle, CGameManager.GetDisplayDate(), outcome.popupMessage, disease, country, popupType));
		}

		if (outcome.newsMessages != null)
		{
			for (int i = 0; i < outcome.newsMessages.Count; i++)
			{
				// Null messages are skipped but still use up their index, so the priorities stay
				// aligned with the messages.
				if (outcome.newsMessages[i] != null)
				{
					// Priorities pair with messages by index, and a missing or short list gives 0
					// for the rest. For example, three messages with priorities [2] get 2, 0, 0.
					int priority = outcome.newsPriorities != null && i < outcome.newsPriorities.Count ? outcome.newsPriorities[i] : 0;
					world.AddNewsItem(new IGame.NewsItem(outcome.newsMessages[i], disease, country, priority));
				}
			}
		}

		// The achievement is null when LoadEvents ran without allowAchievements.
		if (outcome.achievement.HasValue)
		{
			world.AddAchievement(outcome.achievement.Value);
		}

		if (outcome.gameEndMessage != null)
		{
			// Each part of the end message replaces the disease's only when given, so an outcome
			// can change just the title.
			if (outcome.gameEndMessage.icon != null)
				disease.endMessageImage = outcome.gameEndMessage.icon;
			if (outcome.gameEndMessage.title != null)
				disease.endMessageTitle = outcome.gameEndMessage.title;
			if (outcome.gameEndMessage.text != null)
				disease.endMessageText = outcome.gameEndMessage.text;
		}

		if (!string.IsNullOrEmpty(outcome.debugMessage))
		{
			Debug.Log(outcome.debugMessage);
		}
	}

	/// <summary>
	/// Calls a method of the disease marked [GameEventFunction], handing it the country when it
	/// takes one.
	/// </summary>
	private void CallFunction(string function, Disease disease, Country country)
	{
		// The method is looked up by public name on the disease's runtime type, so a method
		// declared on a subclass can be found.
		MethodInfo method = disease.GetType().GetMethod(function);
		// Only methods marked with GameEventFunction can be called. An unknown or unmarked name
		// just logs a warning.
		if (method == null || !Attribute.IsDefined(method, typeof(GameEventFunction)))
		{
			Debug.LogWarning("Unknown event function: " + function);
			return;
		}
		// A one-parameter method receives the country, which may be null. Methods with any other
		// parameter count are invoked with no arguments.
		method.Invoke(disease, method.GetParameters().Length == 1 ? new object[] { country } : null);
	}

	#region Conditions

	/// <summary>
	/// Null and empty arrays both count as having no conditions.
	/// </summary>
	private static bool HasConditions(ParameterCondition[] conditions)
	{
		return conditions != null && conditions.Length > 0;
	}

	private bool OutcomeConditionMet(EventOutcome outcome, World world, Disease disease, Country country)
	{
		if (!DiseaseConditionMet(outcome.diseaseCondition, world, disease, country))
		{
			return false;
		}
		// Without a picked country, an outcome passes only if it has no country or local parameter
		// conditions.
		if (country == null)
		{
			return !HasConditions(outcome.countryCondition == null ? null : outcome.countryCondition.parameterConditions) && !HasConditions(outcome.localCondition == null ? null : outcome.localCondition.parameterConditions);
		}
		return CountryConditionMet(outcome.countryCondition, world, disease, country) && LocalConditionMet(outcome.localCondition, world, disease, country);
	}

	private bool DiseaseConditionMet(DiseaseCondition condition, World world, Disease disease, Country country)
	{
		if (condition == null)
		{
			return true;
		}
		// The roll is drawn first, so it uses up a random number even when a later check fails.
		if (!RandomRollMet(condition.randomChance, condition.randomRoll))
		{
			return false;
		}

		// TechResearched needs every tech (any one with AnyTechResearched); TechNotResearched none.
		if (condition.techResearched != null && condition.techResearched.Length > 0)
		{
			int evolved = 0;
			foreach (string tech in condition.techResearched)
			{
				if (disease.IsTechEvolved(tech))
					evolved++;
			}
			// With three listed techs and two evolved, AnyTechResearched passes (2 > 0), while the
			// default fails (2 < 3).
			if (condition.anyTechResearched ? evolved == 0 : evolved < condition.techResearched.Length)
			{
				return false;
			}
		}
		if (condition.techNotResearched != null)
		{
			foreach (string tech in condition.techNotResearched)
			{
				if (disease.IsTechEvolved(tech))
					return false;
			}
		}

		// The same for events fired by this disease.
		if (condition.eventsFired != null && condition.eventsFired.Length > 0)
		{
			int fired = 0;
			foreach (string eventName in condition.eventsFired)
			{
				// Fired counts are per disease, so an event fired only by another disease does not
				// count here.
				if (GetFiredCount(world, eventName, disease) > 0)
					fired++;
			}
			if (condition.anyEventFired ? fired == 0 : fired < condition.eventsFired.Length)
			{
				return false;
			}
		}
		if (condition.eventsNotFired != null)
		{
			foreach (string eventName in condition.eventsNotFired)
			{
				if (GetFiredCount(world, eventName, disease) > 0)
					return false;
			}
		}

		// The disease's parameter conditions use the disease itself as SELF.
		return ConditionsMet(condition.parameterConditions, world, disease, country, disease);
	}

	private bool CountryConditionMet(CountryCondition condition, World world, Disease disease, Country country)
	{
		// The country's parameter conditions use the country as SELF.
		return condition == null || ConditionsMet(condition.parameterConditions, world, disease, country, country);
	}

	private bool LocalConditionMet(LocalCondition condition, World world, Disease disease, Country country)
	{
		if (condition == null)
		{
			return true;
		}
		// When the roll fails, && skips the parameter conditions. Those conditions use the
		// disease's local disease in this country as SELF.
		return RandomRollMet(condition.randomChance, condition.randomRoll) && ConditionsMet(condition.parameterConditions, world, disease, country, disease.GetLocalDisease(country));
	}

	/// <summary>
	/// RandomChance out of RandomRoll (a roll of 0 is no roll).
	/// </summary>
	private static bool RandomRollMet(int chance, int roll)
	{
		// With chance 30 and roll 100, the check passes when IntRand(1, 100) gives at most 30. A
		// chance at or above the roll passes every time.
		return roll <= 0 || ModelUtils.IntRand(1, roll) <= chance;
	}

	/// <summary>
	/// The top-level conditions are combined with AND: any one evaluating to exactly 0 fails the
	/// set, and null entries are skipped.
	/// </summary>
	private bool ConditionsMet(ParameterCondition[] conditions, World world, Disease disease, Country country, object self)
	{
		if (conditions == null)
		{
			return true;
		}
		foreach (ParameterCondition condition in conditions)
		{
			if (condition != null && Evaluate(condition, world, disease, country, self) == 0.0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Value of a condition node: a number for expressions, 1 or 0 for tests.
	/// </summary>
	private double Evaluate(ParameterCondition condition, World world, Disease disease, Country country, object self)
	{
		// Missing children become an empty array, so the combinators below need no null checks.
		ParameterCondition[] children = condition.parameterConditions ?? new ParameterCondition[0];
		switch (condition.combinationOperation)
		{
			case ParameterCondition.ECombinationOp.NONE:
				return EvaluateLeaf(condition, world, disease, country, self);
			case ParameterCondition.ECombinationOp.AND:
				// AND and OR stop at the first child that decides the result, so later children,
				// and any random values in them, are not evaluated.
				foreach (ParameterCondition child in children)
				{
					if (Evaluate(child, world, disease, country, self) == 0.0)
						return 0.0;
				}
				return 1.0;
			case ParameterCondition.ECombinationOp.OR:
				foreach (ParameterCondition child in children)
				{
					if (Evaluate(child, world, disease, country, self) != 0.0)
						return 1.0;
				}
				return 0.0;
			case ParameterCondition.ECombinationOp.NOT:
				// NOT looks only at its first child; with no children it gives 1.
				return children.Length > 0 && Evaluate(children[0], world, disease, country, self) != 0.0 ? 0.0 : 1.0;
		}

		// The remaining operations evaluate every child first, from left to right.
		double[] values = new double[children.Length];
		for (int i = 0; i < children.Length; i++)
		{
			values[i] = Evaluate(children[i], world, disease, country, self);
		}
		if (values.Length == 0)
		{
			// A node with no children gives 0, which fails a top-level condition.
			return 0.0;
		}
		// Arithmetic folds from the left. MINUS over 10, 3 and 2 gives (10 - 3) - 2 = 5.
		double result = values[0];
		for (int i = 1; i < values.Length; i++)
		{
			switch (condition.combinationOperation)
			{
				case ParameterCondition.ECombinationOp.PLUS: result += values[i]; break;
				case ParameterCondition.ECombinationOp.MINUS: result -= values[i]; break;
				case ParameterCondition.ECombinationOp.MULTIPLY: result *= values[i]; break;
				// Dividing by zero gives 0 here, whereas effects keep the old value.
				case ParameterCondition.ECombinationOp.DIVIDE: result = values[i] == 0.0 ? 0.0 : result / values[i]; break;
				case ParameterCondition.ECombinationOp.MIN: result = Math.Min(result, values[i]); break;
				case ParameterCondition.ECombinationOp.MAX: result = Math.Max(result, values[i]); break;
				// Any other operation compares only the first two children; for example, LESS_THAN
				// over 2 and 5 gives 1. With a single child the loop never runs, and that child's
				// value is returned as it is.
				default: return Compare(values[0], values[1], condition.combinationOperation) ? 1.0 : 0.0;
			}
		}
		return result;
	}

	private static bool Compare(double left, double right, ParameterCondition.ECombinationOp op)
	{
		switch (op)
		{
			case ParameterCondition.ECombinationOp.LESS_THAN: return left < right;
			case ParameterCondition.ECombinationOp.GREATER_THAN: return left > right;
			case ParameterCondition.ECombinationOp.LESS_THAN_OR_EQUAL: return left <= right;
			case ParameterCondition.ECombinationOp.GREATER_THAN_OR_EQUAL: return left >= right;
			case ParameterCondition.ECombinationOp.NOT_EQUAL: return left != right;
			// EQUAL, and any operation not listed above, falls back to exact double equality.
			default: return left == right;
		}
	}

	/// <summary>
	/// A leaf uses the first source present, in this order: literal, random, FieldVal, event
	/// trigger, tech trigger, named field, then Val.
	/// </summary>
	private double EvaluateLeaf(ParameterCondition condition, World world, Disease disease, Country country, object self)
	{
		if (condition.literal != null)
		{
			return ParseNumber(condition.literal.val);
		}
		if (condition.random != null)
		{
			return RandomValue(condition.random);
		}
		if (condition.field != null)
		{
			return FieldValue(condition.field, condition.target, disease, country, self);
		}
		if (condition.eventTrigger != null)
		{
			// Gives 1 when "fired at least once by this disease" matches Triggered, so Triggered
			// false tests that the event has not fired.
			return (GetFiredCount(world, condition.eventTrigger.eventID, disease) > 0) == condition.eventTrigger.triggered ? 1.0 : 0.0;
		}
		if (condition.techTrigger != null)
		{
			return disease.IsTechEvolved(condition.techTrigger.techID) == condition.techTrigger.triggered ? 1.0 : 0.0;
		}
		if (!string.IsNullOrEmpty(condition.fieldName))
		{
			// Field compared with Val, e.g. a bool with "1" or an enum with its name.
			object value = GetValue(GetTarget(condition.target, disease, country, self), condition.fieldName);
			// Bools, enums and strings are compared as case-insensitive text after Val is
			// converted to the field's type, so a bool field equals "1" or "true". Numeric fields
			// are compared as doubles.
			bool equal = value != null && (value is bool || value is Enum || value is string ? string.Equals(ToText(value), ToText(ConvertTo(condition.val, value.GetType())), StringComparison.OrdinalIgnoreCase) : ToNumber(value) == ParseNumber(condition.val));
			switch (condition.comparison)
			{
				case ParameterCondition.EComparison.NOT_EQUAL: return equal ? 0.0 : 1.0;
				// Ordering comparisons always use numbers, so an enum compares by its integer and
				// a bool as 0 or 1.
				case ParameterCondition.EComparison.LESS_THAN: return ToNumber(value) < ParseNumber(condition.val) ? 1.0 : 0.0;
				case ParameterCondition.EComparison.GREATER_THAN: return ToNumber(value) > ParseNumber(condition.val) ? 1.0 : 0.0;
				case ParameterCondition.EComparison.LESS_THAN_OR_EQUAL: return ToNumber(value) <= ParseNumber(condition.val) ? 1.0 : 0.0;
				case ParameterCondition.EComparison.GREATER_THAN_OR_EQUAL: return ToNumber(value) >= ParseNumber(condition.val) ? 1.0 : 0.0;
				default: return equal ? 1.0 : 0.0;
			}
		}
		// A leaf with none of the sources above is the number in Val, or 0 when Val is absent or
		// unreadable.
		return ParseNumber(condition.val);
	}

	#endregion

	#region Effects

	private void ApplyEffects(ParameterEffect[] effects, object self, Disease disease, Country country)
	{
		if (effects == null)
		{
			return;
		}
		// Effects run in array order, so a later effect reads fields that an earlier one has
		// already changed.
		foreach (ParameterEffect effect in effects)
		{
			if (effect != null)
			{
				ApplyEffect(effect, self, disease, country);
			}
		}
	}

	/// <summary>
	/// Sets the named field from the effect's expression (first Parameter), Random, FieldVal or
	/// Val. With PopulationFrom and PopulationTo it moves that many people in the country instead.
	/// </summary>
	private void ApplyEffect(ParameterEffect effect, object self, Disease disease, Country country)
	{
		World world = World.instance;
		// A population transfer needs both ends and a picked country. Its amount comes from the
		// same sources as a field effect, and any field name is then ignored.
		if (effect.popFrom.HasValue && effect.popTo.HasValue && country != null)
		{
			country.TransferPopulation(EffectNumber(effect, world, disease, country, self), effect.popFrom.Value, disease, effect.popTo.Value, 0.0);
		}
		else if (!string.IsNullOrEmpty(effect.fieldName))
		{
			object target = GetTarget(effect.target, disease, country, self);
			object current = GetValue(target, effect.fieldName);
			// A null or missing field is left unchanged; GetValue has already logged a missing
			// one.
			if (current != null)
			{
				object value;
				// SET on a non-numeric field (a bool, enum or string) writes Val as text for
				// ConvertTo to parse, so expressions and Random are not used.
				if (effect.op == ParameterEffect.EOperator.SET && !IsNumber(current))
				{
					value = effect.val;
				}
				else
				{
					double number = EffectNumber(effect, world, disease, country, self);
					double old = ToNumber(current);
					// SET on a numeric field stores the computed number as it is. For example, an
					// old value of 10 with PLUS 5 stores 15, while SET 5 stores 5.
					switch (effect.op)
					{
						case ParameterEffect.EOperator.PLUS: number = old + number; break;
						case ParameterEffect.EOperator.MINUS: number = old - number; break;
						case ParameterEffect.EOperator.TIMES: number = old * number; break;
						// Dividing by zero keeps the old value.
						case ParameterEffect.EOperator.DIVIDED_BY: number = number == 0.0 ? old : old / number; break;
					}
					value = number;
				}
				// SetValue converts the double back to the field's type and rounds for int, long
				// and short. For example, an old value of 3 with TIMES 1.5 gives 4.5, which is
				// stored as 4.
				SetValue(target, effect.fieldName, value);
			}
		}

		// Nested effects run after this one with the same SELF, even when this effect had no field
		// or transfer.
		ApplyEffects(effect.effects, self, disease, country);
	}

	private double EffectNumber(ParameterEffect effect, World world, Disease disease, Country country, object self)
	{
		if (effect.parameters != null && effect.parameters.Length > 0)
		{
			return Evaluate(effect.parameters[0], world, disease, country, self);
		}
		if (effect.random != null)
		{
			return RandomValue(effect.random);
		}
		if (effect.field != null)
		{
			// Here the FieldVal's own Target picks the object, whereas condition leaves use the
			// condition's Target.
			return FieldValue(effect.field, effect.field.target, disease, country, self);
		}
		return ParseNumber(effect.val);
	}

	#endregion

	#region Values

	private static int GetFiredCount(World world, string eventName, Disease disease)
	{
		IDictionary<int, int> counts;
		int fired;
		// An unknown event, a null name, or a disease that has never fired the event all give 0.
		if (eventName != null && world.firedEvents.TryGetValue(eventName, out counts) && counts.TryGetValue(disease.id, out fired))
		{
			return fired;
		}
		return 0;
	}

	private static object GetTarget(EReflectionTarget target, Disease disease, Country country, object self)
	{
		switch (target)
		{
			case EReflectionTarget.DISEASE:
				return disease;
			case EReflectionTarget.COUNTRY:
				return country;
			case EReflectionTarget.LOCALDISEASE:
				return country == null ? null : disease.GetLocalDisease(country);
			// SELF, and any other value, gives the object the effects or conditions were applied
			// to. COUNTRY and LOCALDISEASE give null when there is no country.
			default:
				return self;
		}
	}

	/// <summary>
	/// A FieldVal's value: its field, Val, Random or nested FieldVal, combined by its Op with the
	/// values after it.
	/// </summary>
	private double FieldValue(FieldVal field, EReflectionTarget target, Disease disease, Country country, object self)
	{
		double value = string.IsNullOrEmpty(field.fieldName) ? ParseNumber(field.val) : ToNumber(GetValue(GetTarget(target, disease, country, self), field.fieldName));
		// Randoms are combined before nested FieldVals, whatever their order in the XML. With
		// PLUS, a field of 10, a random of 3 and a nested value of 2 give 15.
		List<double> others = new List<double>();
		if (field.randoms != null)
		{
			foreach (RandomVal random in field.randoms)
				others.Add(RandomValue(random));
		}
		if (field.fields != null)
		{
			foreach (FieldVal inner in field.fields)
				others.Add(FieldValue(inner, inner.target, disease, country, self));
		}
		foreach (double other in others)
		{
			switch (field.op)
			{
				case ParameterEffect.EOperator.PLUS: value += other; break;
				case ParameterEffect.EOperator.MINUS: value -= other; break;
				case ParameterEffect.EOperator.TIMES: value *= other; break;
				// Dividing by zero leaves the value unchanged.
				case ParameterEffect.EOperator.DIVIDED_BY: value = other == 0.0 ? value : value / other; break;
			}
		}
		return value;
	}

	private static double RandomValue(RandomVal random)
	{
		// Integer randoms truncate their bounds: min 1.7 and max 4.9 draw from IntRand(1, 4).
		return random.isFloat ? ModelUtils.FloatRand(random.min, random.max) : ModelUtils.IntRand((int)random.min, (int)random.max);
	}

	private static object GetValue(object target, string name)
	{
		if (target == null)
		{
			return null;
		}
		// Properties are tried before fields, and only public members are found.
		PropertyInfo prop = target.GetType().GetProperty(name);
		if (prop != null)
		{
			return prop.GetValue(target, null);
		}
		FieldInfo field = target.GetType().GetField(name);
		if (field != null)
		{
			return field.GetValue(target);
		}
		Debug.LogWarning("Event variable not found: " + target.GetType() + "." + name);
		return null;
	}

	private static void SetValue(object target, string name, object value)
	{
		// A read-only property falls through to a field of the same name, and a missing member is
		// ignored without a warning.
		PropertyInfo prop = target.GetType().GetProperty(name);
		if (prop != null && prop.CanWrite)
		{
			prop.SetValue(target, ConvertTo(value, prop.PropertyType), null);
			return;
		}
		FieldInfo field = target.GetType().GetField(name);
		if (field != null)
		{
			field.SetValue(target, ConvertTo(value, field.FieldType));
		}
	}

	/// <summary>
	/// Converts a number or text to a field's type: bools from 0/1 or true/false, enums from name
	/// or number.
	/// </summary>
	private static object ConvertTo(object value, Type type)
	{
		if (value == null || type.IsInstanceOfType(value))
		{
			return value;
		}
		if (type == typeof(string))
		{
			return ToText(value);
		}
		if (type == typeof(bool))
		{
			string text = ToText(value);
			// "1" and "true" (in any case) give true; anything else, including "2", gives false.
			return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
		}
		if (type.IsEnum)
		{
			string text = ToText(value);
			int number;
			// Numeric text maps to the enum value with that number; otherwise the name is matched
			// without regard to case.
			return int.TryParse(text, out number) ? Enum.ToObject(type, number) : Enum.Parse(type, text, true);
		}
		double d = value is string ? ParseNumber((string)value) : ToNumber(value);
		if (type == typeof(int) || type == typeof(long) || type == typeof(short))
		{
			// Math.Round rounds halves to even, so 2.5 is stored as 2 and 3.5 as 4.
			d = Math.Round(d);
		}
		return Convert.ChangeType(d, type, CultureInfo.InvariantCulture);
	}

	private static bool IsNumber(object value)
	{
		// Only these types count as numbers for SET. Any other type, such as byte or decimal,
		// takes SET's Val as text before conversion.
		return value is int || value is long || value is float || value is double || value is short || value is uint || value is ulong;
	}

	private static double ToNumber(object value)
	{
		if (value == null)
		{
			return 0.0;
		}
		if (value is bool)
		{
			return (bool)value ? 1.0 : 0.0;
		}
		if (value is Enum)
		{
			return Convert.ToInt32(value);
		}
		if (value is string)
		{
			return ParseNumber((string)value);
		}
		return Convert.ToDouble(value, CultureInfo.InvariantCulture);
	}

	private static string ToText(object value)
	{
		if (value is bool)
		{
			// Bools are printed as 1 or 0, so they match Val strings such as "1" in equality
			// tests.
			return (bool)value ? "1" : "0";
		}
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// "true"/"false" read as 1/0; anything unreadable is 0.
	/// </summary>
	private static double ParseNumber(string text)
	{
		double d;
		if (string.IsNullOrEmpty(text))
		{
			return 0.0;
		}
		// Parsing uses the invariant culture, so "0.5" reads the same in every locale, while "0,5"
		// does not parse and gives 0.
		if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
		{
			return d;
		}
		return string.Equals(text, "true", StringComparison.OrdinalIgnoreCase) ? 1.0 : 0.0;
	}

	#endregion
}
