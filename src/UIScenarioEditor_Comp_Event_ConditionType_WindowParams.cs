/// <summary>
/// Parameters holding an expression handle and an effect handle.
/// </summary>
public class UIScenarioEditor_Comp_Event_ConditionType_WindowParams : WindowParams
{
	public ExpressionHandle expressionHandle;
	public EffectHandle effectHandle;
}
