namespace Selnetix.PatrolManager
{
    /// <summary>
    /// 模块类型
    /// </summary>
    public enum PatrolModuleType
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// 巡更路线
        /// </summary>
        PatrolRouteLine = 1,
        /// <summary>
        /// 巡更人员
        /// </summary>
        PatrolPersonnel = 2,
        /// <summary>
        /// 巡更计划
        /// </summary>
        PatrolPlan = 3,
        /// <summary>
        /// 巡更签到
        /// </summary>
        PatrolSignIn = 4,
        /// <summary>
        /// 巡更刷卡
        /// </summary>
        PatrolBrushCard = 5,
        /// <summary>
        /// 巡更 统计结果
        /// </summary>
        PatrolBOM = 6,
        /// <summary>
        /// 巡更地图展示
        /// </summary>
        PatrolMap = 7,//地图签到和实时

        

    }

    /// <summary>
    /// Contract for each patrol module view; Init and Dispose let the host set up and release the
    /// module, and CurrentModuleType tells it which module is active.
    /// </summary>
    public interface IPatrolModuleControl
    {
        /// <summary>
        /// 当前模块类型
        /// </summary>
        PatrolModuleType CurrentModuleType { get; }

        void Init();
  
        void Dispose();

    }
}
