using UnityEngine;

namespace Landador.Event
{
    /// 事件基本定义类。该类提供常规事件的定义
    public enum EventEnum
    {
        /// <summary>
        /// 空消息
        /// </summary>
        None = 0,
        /// <summary>
        /// 应用程序实例化完成。广播该消息标识所有子系统已经完成实例化
        /// </summary>
        AppInitialized = 1,

        /// <summary>
        /// 游戏启动完成. 
        /// </summary>
        GameInitialized = 1000 + 1,
        /// <summary>
        /// 开始游戏
        /// </summary>
        StartGame,
        /// <summary>
        /// 结束游戏
        /// </summary>
        StopGame,
        /// <summary>
        /// 游戏开始
        /// </summary>
        GameStart,
        /// <summary>
        /// 游戏结束
        /// </summary>
        GameStop,
        /// <summary>
        /// 重新加载当前关卡
        /// </summary>
        ReloadCurrentLevel,
        /// <summary>
        /// 回合步数更新
        /// </summary>
        StepOnRoundUpdated,
        /// <summary>
        /// 回合数更新
        /// </summary>
        RoundUpdated,
        /// <summary>
        /// 玩家交互
        /// </summary>
        PlayerInteract,
        /// <summary>
        /// 触发颜色步骤
        /// </summary>
        TriggerColorStep,
        /// <summary>
        /// 侦测节点消除
        /// </summary>
        DetectGridEliminate,
        /// <summary>
        /// 释放节点
        /// </summary>
        ReleaseGrid,
        /// <summary>
        /// 播放关卡模式动画
        /// </summary>
        PlayLevelModeAnimation,
        /// <summary>
        /// 销毁Cube
        /// </summary>
        CubeDestroy,

        /// <summary>
        /// 显示字幕
        /// </summary>
        ShowSubtitle = 2000 + 1,
        /// <summary>
        /// 触发信号
        /// </summary>
        TriggerSignal = 4000 + 1,
        /// <summary>
        /// 显示浮动文字界面
        /// </summary>
        FloatInfoUI = 9000 + 1,

    }
}
