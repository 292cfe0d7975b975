/*
 * Declares three calls that take no arguments and return nothing, so any state they share lives in
 * the implementing object.
 */
namespace BraroNia.Common
{
    /// <summary>
    /// 生命周期：启动、更新、销毁
    /// </summary>
    public interface ILifeCycle
    {
        void Start();
        void Update();
        void Destroy();
    }
}
