// Stand-in for the HOTween plug-in: the settings of a Sequence (its loops).
namespace Holoville.HOTween
{
    public class SequenceParms
    {
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;

        public SequenceParms Loops(int loops, LoopType loopType = LoopType.Restart)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }
    }
}
