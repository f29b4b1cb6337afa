// Stand-in for Unity's legacy Animation component: the code only looks it up.
namespace UnityEngine
{
    public class Animation : Behaviour { }
}
