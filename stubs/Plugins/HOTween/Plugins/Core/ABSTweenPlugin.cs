// Stand-in for the HOTween plug-in: the base of the plug-ins that tween a value in their own way.
namespace Holoville.HOTween.Plugins.Core
{
    public abstract class ABSTweenPlugin
    {
        /// <summary>Takes the member's value when the tween starts.</summary>
        internal abstract void Startup(object start);

        /// <summary>The member's new value at eased fraction t, given its value now.</summary>
        internal abstract object Evaluate(object current, float t);

        /// <summary>A fresh copy for each tween, so one TweenParms can start several tweens.</summary>
        internal ABSTweenPlugin Copy() { return (ABSTweenPlugin)MemberwiseClone(); }
    }
}
