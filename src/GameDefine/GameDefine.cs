/*
 * Shared enumerations for pages, secondary screens, time parts, obstacle and zombie kinds, action
 * types, rotation axes and control modes.
 */
using UnityEngine;
namespace GameDefine
{
    /// <summary>
    /// 页面
    /// </summary>
    public enum PageEnum
    {
        /// <summary>
        /// Members take the implicit values 0 to 4 in declaration order, so reordering them changes
        /// any integer that is stored or cast from them.
        /// </summary>
        StartPage,
        SelectCarPage,
        WeaponPage,
        InGamePage,
        ResultPage,
    }

    public enum SecondaryInterfaceEnum
    {
        OptionPage,
        MissionPage,
        MissionInGame,
        PausePage,
        StorePage,
        RelivePage,
        LogonRewardPage
    }

    public enum CurrentTime
    {
        Year,
        Month,
        Day,
        Hour,
        Minute,
        Second,
        Millisecond,
        Date,
        Time
    }

    public enum ObstacleEnum
    {
        Car,
        Bus,
        OilDrum,
        Roadblock
    }

    public enum ZombieEnum
    {
        Default,
        ShackCar
    }

    public enum ActionTypeEnum
    {
        Move,
        Rotate
    }

    public enum RotationAxis
    {
        X,
        Y,
        Z
    }

    public enum ControlType
    {
        Transform,
        Physice_force
    }
}
