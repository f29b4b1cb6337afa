/*
 * Task type; its name is stored in GameTaskInfo.typeName. Every task is created with None.
 */
namespace Zendanor
{
    public enum GameTaskType
    {
        None
    }
}
