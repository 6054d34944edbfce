namespace BradaTia.Instrument.Security
{
    /// <summary>
    /// 角色清单
    /// </summary>
    public enum AccessRoles
    {
        /// <summary>
        /// 一级管理员
        /// </summary>
        Admin = 0,
        /// <summary>
        /// 操作员
        /// </summary>
        User = 1,
        /// <summary>
        /// Values are explicit, so reordering members keeps their numbers.
        /// </summary>
        SeniorAdmin = 2,
        PeriodOfValidity = 3,
        /// <summary>
        /// The roles other versions' callers use: the user-calibration role, and no role.
        /// </summary>
        Maintainer = 4,
        None = 5,
    }
}
