namespace Dalrafen.Instructions.PACE
{
	/// <summary>
	/// Numeric codes are sparse and grouped by hundreds and tens, so new members should keep that
	/// grouping rather than be renumbered.
	/// </summary>
	public enum CustomError {
        /// <summary>
        /// 220	Measure error
        /// </summary>
		Measure_error = 220,

        /// <summary>
        /// 221	Failed to set meaure function
        /// </summary>
        Failed_to_set_meaure_function = 221,

        /// <summary>
        /// 222	Failed to read measure value
        /// </summary>
        Failed_to_read_measure_value = 222,

        /// <summary>
        /// 223	Failed to zero pressure module
        /// </summary>
        Failed_to_zero_pressure_module = 223,

        /// <summary>
        /// 224	Failed to clear the auto zero value
        /// </summary>
        Failed_to_clear_the_auto_zero_value = 224,

        /// <summary>
        /// 240	Control error
        /// </summary>
        Control_error = 240,

        /// <summary>
        /// 241	Failed to set target pressure
        /// </summary>
        Failed_to_set_target_pressure = 241,

        /// <summary>
        /// 242	Failed to set pressure mode
        /// </summary>
        Failed_to_set_pressure_mode = 242,

        /// <summary>
        /// 243	Failed to configure control parameters
        /// </summary>
        Failed_to_configure_control_parameters = 243,

        /// <summary>
        /// 251	Open File Failed
        /// </summary>
        Open_File_Failed = 251,

        /// <summary>
        /// 260	Calibration error
        /// </summary>
        Calibration_error = 260,

        /// <summary>
        /// 262	Invalid calibration secure code
        /// </summary>
        Invalid_calibration_secure_code = 262,

        /// <summary>
        /// 271	Setion name not found
        /// </summary>
        Setion_name_not_found = 271,

        /// <summary>
        /// 272	Key name not found
        /// </summary>
        Key_name_not_found = 272,

        /// <summary>
        /// 293	Not found the service pack
        /// </summary>
        Not_found_the_service_pack = 293,

        /// <summary>
        /// 294	The service pack unavailable
        /// </summary>
        The_service_pack_unavailable = 294,

        /// <summary>
        /// 295	AppUpdate not found
        /// </summary>
        AppUpdate_not_found = 295,

        /// <summary>
        /// 301	Internal module is not connected
        /// </summary>
        Internal_module_is_not_connected = 301,

        /// <summary>
        /// 302	External module is not connected
        /// </summary>
        External_module_is_not_connected = 302,

        /// <summary>
        /// 303	Supply module is not connected
        /// </summary>
        Supply_module_is_not_connected = 303,

        /// <summary>
        /// 304	Vacuum module is not connected
        /// </summary>
        Vacuum_module_is_not_connected = 304,

        /// <summary>
        /// 305	Barometer module is not connected
        /// </summary>
        Barometer_module_is_not_connected = 305,

        /// <summary>
        /// 361	Open WLAN Failed
        /// </summary>
        Open_WLAN_Failed = 361,

        /// <summary>
        /// 362	Set WLAN address mode failed
        /// </summary>
        Set_WLAN_address_mode_failed = 362,

        /// <summary>
        /// 363	Set WLAN address failed
        /// </summary>
        Set_WLAN_address_failed = 363,

        /// <summary>
        /// 364	Communication port to WIFI module is not open
        /// </summary>
        Communication_port_to_WIFI_module_is_not_open = 364,

        /// <summary>
        /// 365	WLAN is not connected
        /// </summary>
        WLAN_is_not_connected = 365
    }
}
