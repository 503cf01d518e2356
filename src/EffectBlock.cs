/*
 * A block that wraps a single EffectHandle and passes its syntax tree and XML conversion straight
 * through to that handle. Every frame Update refreshes it, which copies the container's layout
 * facts into the handle.
 */
using UnityEngine;

public class EffectBlock : Block
{
    [Header("EffectBlock UI Elements")]
    [SerializeField]
    protected EffectHandle effect;

    // Update is called once per frame
    public void Update()
    {
        Refresh();
    }

    public override EventNode SyntaxTree
    {
        get
        {
            return effect.SyntaxTree;
        }
        set
        {
            effect.SyntaxTree = value;
        }
    }

    public static ParameterEffect XMLFromTree(EventNode child)
    {
        return EffectHandle.XMLFromTree(child);
    }
    public static EventNode TreeFromXML(ParameterEffect effect)
    {
        return EffectHandle.TreeFromXML(effect);
    }

    public override void Initialise()
    {
        base.Initialise();
        // The panel must be on the handle before the handle's own Initialise runs.
        effect.Panel = Panel;
        effect.Initialise();
    }

    public override void Refresh()
    {
        base.Refresh();
        // Each of these assignments makes the handle refresh itself. The cast assumes the parent
        // container is an EffectBlockContainer.
        effect.Last = Container.Last == this;
        effect.Singleton = (Container as EffectBlockContainer).Singleton;
    }
}
