/*
 * Numeric codes for the controller: a register address for each parameter, plus command and state
 * numbers, model numbers, scale factors, and trace, spectrum and function codes. A cast to or from
 * int uses the number, so changing a number changes what every such conversion yields. Adding a
 * member in the middle of an implicitly numbered enum shifts every later value. Several enums
 * reuse a member name with a different number, so convert between them by name, never by casting
 * the value.
 */
namespace PassiveControllerEntites
{
    /// <summary>
    /// Values are sparse and top out at 255, so each fits in a byte. Names shared with ParamStates
    /// carry different numbers: SAVE_CURRENT_VALUES is 9 here and 7 there, and RESTORE_DEFAULTS is
    /// 255 here and 13 there.
    /// </summary>
    public enum ParamStateCommands			{	INIT = 0,
                                                STOP = 1,
                                                SAVE_CURRENT_VALUES = 9,
                                                /// <summary>
                                                /// ParamAccessLevel numbers its USER, TECH and
                                                /// FACTORY members 0, 1 and 2, so these command
                                                /// values of 21, 25 and 30 cannot be cast to a level.
                                                /// </summary>
                                                SET_USER_ACCESS = 21,
                                                SET_TECH_ACCESS = 25,
                                                SET_FACTORY_ACCESS = 30,
        //### Only valid when ParamState is Running
                                                LOAD_FLASH_VALUES = 150,
                                                RESTORE_NON_CAL_DEFAULTS = 200,
                                                RESTORE_DEFAULTS = 255
    };
    /// <summary>
    /// Numbered 0 through 15 with no gaps; a raw value of 16 or more casts without error but has no
    /// member name, and Enum.IsDefined reports false for it.
    /// </summary>
    public enum ParamStates					{	INIT_START = 0,
                                                INIT_E2_CHIP = 1,
                                                INIT_DELAY = 2,
                                                INIT_READ = 3,
                                                WRITE_FLASH_TEST = 4,
                                                SETUP_FLASH = 5,
                                                SETUP_NON_CAL_FLASH = 6,
                                                SAVE_CURRENT_VALUES = 7,
                                                STAMP_EE = 8,
                                                INIT_FROM_DEFAULT = 9,
                                                INIT_FROM_FLASH = 10,
                                                EXECUTE_PARAM_FUNCTIONS = 11,
                                                PARAM_INIT_FINISH = 12,
                                                RESTORE_DEFAULTS = 13,
                                                RESTORE_NON_CAL_DEFAULTS = 14,
                                                INIT_SAVE_CURRENT_VALUES = 15
    }


    /// <summary>
    /// Each value is a register address. Every member noted Feedback is below 0x1F4 (500) and every
    /// member noted Setpoint is 500 or above, matching the setpointThreshold split in
    /// ArbitraryParameters. Groups start on round decimal numbers, with unused addresses between
    /// groups: 0x0A is 10, 0x1E is 30, 0x3C is 60 and 0x5A is 90.
    /// </summary>
    public enum UiParameterMap {
        USER_STATE                            = 0x0A, // Feedback
        SYS_STATE                             = 0x0B, // Feedback
        DSP_SW_VER                            = 0x0C, // Feedback
        DSP_MODEL_NUM                         = 0x0D, // Feedback
        /// <summary>
        /// The RMS group covers 30 through 47 in this order: three line voltages, three load
        /// voltages, three trap voltages, then line, load and tune currents for phases A, B and C.
        /// </summary>
        V_LINE_AB_RMS                         = 0x1E, // Feedback
        V_LINE_BC_RMS                         = 0x1F, // Feedback
        V_LINE_CA_RMS                         = 0x20, // Feedback
        V_LOAD_AB_RMS                         = 0x21, // Feedback
        V_LOAD_BC_RMS                         = 0x22, // Feedback
        V_LOAD_CA_RMS                         = 0x23, // Feedback
        V_TRAP_A_RMS                          = 0x24, // Feedback
        V_TRAP_B_RMS                          = 0x25, // Feedback
        V_TRAP_C_RMS                          = 0x26, // Feedback
        I_LINE_A_RMS                          = 0x27, // Feedback
        I_LINE_B_RMS                          = 0x28, // Feedback
        I_LINE_C_RMS                          = 0x29, // Feedback
        I_LOAD_A_RMS                          = 0x2A, // Feedback
        I_LOAD_B_RMS                          = 0x2B, // Feedback
        I_LOAD_C_RMS                          = 0x2C, // Feedback
        I_TUNE_A_RMS                          = 0x2D, // Feedback
        I_TUNE_B_RMS                          = 0x2E, // Feedback
        I_TUNE_C_RMS                          = 0x2F, // Feedback

        /// <summary>
        /// THD repeats the RMS order from 60, so each THD address is its RMS address plus 30:
        /// I_LINE_A_RMS 0x27 (39) pairs with I_LINE_A_THD 0x45 (69).
        /// </summary>
        V_LINE_AB_THD                         = 0x3C, // Feedback
        V_LINE_BC_THD                         = 0x3D, // Feedback
        V_LINE_CA_THD                         = 0x3E, // Feedback
        V_LOAD_AB_THD                         = 0x3F, // Feedback
        V_LOAD_BC_THD                         = 0x40, // Feedback
        V_LOAD_CA_THD                         = 0x41, // Feedback
        V_TRAP_A_THD                          = 0x42, // Feedback
        V_TRAP_B_THD                          = 0x43, // Feedback
        V_TRAP_C_THD                          = 0x44, // Feedback
        I_LINE_A_THD                          = 0x45, // Feedback
        I_LINE_B_THD                          = 0x46, // Feedback
        I_LINE_C_THD                          = 0x47, // Feedback
        I_LOAD_A_THD                          = 0x48, // Feedback
        I_LOAD_B_THD                          = 0x49, // Feedback
        I_LOAD_C_THD                          = 0x4A, // Feedback
        I_TUNE_A_THD                          = 0x4B, // Feedback
        I_TUNE_B_THD                          = 0x4C, // Feedback
        I_TUNE_C_THD                          = 0x4D, // Feedback

        /// <summary>
        /// Line and power feedbacks run from 90 through 101 with no gaps.
        /// </summary>
        LINE_VOLTAGE                          = 0x5A, // Feedback
        LINE_FREQ                             = 0x5B, // Feedback
        LINE_ROT                              = 0x5C, // Feedback
        LINE_LOCK                             = 0x5D, // Feedback
        P_LINE_APPARENT_TOTAL                 = 0x5E, // Feedback
        P_LINE_REAL_TOTAL                     = 0x5F, // Feedback
        P_LINE_REACTIVE_TOTAL                 = 0x60, // Feedback
        P_LINE_POWER_FACTOR                   = 0x61, // Feedback
        P_LOAD_APPARENT_TOTAL                 = 0x62, // Feedback
        P_LOAD_REAL_TOTAL                     = 0x63, // Feedback
        P_LOAD_REACTIVE_TOTAL                 = 0x64, // Feedback
        P_LOAD_POWER_FACTOR                   = 0x65, // Feedback

        /// <summary>
        /// Ten harmonics per phase sit on consecutive addresses: phase A uses 150 to 159, phase B
        /// starts at 0xA0 (160) and phase C at 0xAA (170). A harmonic's place in the list is its
        /// offset, so I_LINE_B_HARM_7, fourth in the list, is 0xA0 + 3 = 0xA3.
        /// </summary>
        I_LINE_A_HARM_1                       = 0x96, // Feedback
        I_LINE_A_HARM_3                       = 0x97, // Feedback
        I_LINE_A_HARM_5                       = 0x98, // Feedback
        I_LINE_A_HARM_7                       = 0x99, // Feedback
        I_LINE_A_HARM_11                      = 0x9A, // Feedback
        I_LINE_A_HARM_13                      = 0x9B, // Feedback
        I_LINE_A_HARM_17                      = 0x9C, // Feedback
        I_LINE_A_HARM_19                      = 0x9D, // Feedback
        I_LINE_A_HARM_23                      = 0x9E, // Feedback
        I_LINE_A_HARM_25                      = 0x9F, // Feedback

        I_LINE_B_HARM_1                       = 0xA0, // Feedback
        I_LINE_B_HARM_3                       = 0xA1, // Feedback
        I_LINE_B_HARM_5                       = 0xA2, // Feedback
        I_LINE_B_HARM_7                       = 0xA3, // Feedback
        I_LINE_B_HARM_11                      = 0xA4, // Feedback
        I_LINE_B_HARM_13                      = 0xA5, // Feedback
        I_LINE_B_HARM_17                      = 0xA6, // Feedback
        I_LINE_B_HARM_19                      = 0xA7, // Feedback
        I_LINE_B_HARM_23                      = 0xA8, // Feedback
        I_LINE_B_HARM_25                      = 0xA9, // Feedback

        I_LINE_C_HARM_1                       = 0xAA, // Feedback
        I_LINE_C_HARM_3                       = 0xAB, // Feedback
        I_LINE_C_HARM_5                       = 0xAC, // Feedback
        I_LINE_C_HARM_7                       = 0xAD, // Feedback
        I_LINE_C_HARM_11                      = 0xAE, // Feedback
        I_LINE_C_HARM_13                      = 0xAF, // Feedback
        I_LINE_C_HARM_17                      = 0xB0, // Feedback
        I_LINE_C_HARM_19                      = 0xB1, // Feedback
        I_LINE_C_HARM_23                      = 0xB2, // Feedback
        I_LINE_C_HARM_25                      = 0xB3, // Feedback

        /// <summary>
        /// System status runs 201 through 207; addresses 208 to 211 have no member, and the group
        /// resumes at 0xD4 (212).
        /// </summary>
        SYS_CONFIG_ACTIVE                     = 0xC9, // Feedback
        SYS_FAULT_UPPER                       = 0xCA, // Feedback
        SYS_FAULT_LOWER                       = 0xCB, // Feedback
        SYS_FAULT_INPUT                       = 0xCC, // Feedback
        SYS_RUNNING                           = 0xCD, // Feedback
        SYS_POWER_ON                          = 0xCE, // Feedback
        SYS_FAULTED                           = 0xCF, // Feedback
        SYS_AUTO_START_TIMER                  = 0xD4, // Feedback
        RELAY_INPUT_STATUS                    = 0xD5, // Feedback
        
        /// <summary>
        /// Read-only copies of setpoints. From 0xD6 (214) to 0xE0 (224) each copy is its setpoint's
        /// address minus 287, for example CNT_CLOSE_DELAY_RO 0xDA (218) and CNT_CLOSE_DELAY 0x1F9
        /// (505). RATED_VOLTAGE_RO (225) and RATED_VOLTAGE (524) are 299 apart, so pair these by
        /// name rather than by offset.
        /// </summary>
        SYS_AUTO_FAULT_RESET_RO               = 0xD6, // Feedback
        SYS_CONTROL_MODE_RO                   = 0xD7, // Feedback
        CNT_CLOSE_THRESHOLD_RO                = 0xD8, // Feedback
        CNT_CLOSE_HYSTERESIS_RO               = 0xD9, // Feedback
        CNT_CLOSE_DELAY_RO                    = 0xDA, // Feedback
        CNT_OPEN_DELAY_RO                     = 0xDB, // Feedback
        RATED_CURRENT_RO                      = 0xDC, // Feedback
        SYS_FAULT_RESET_DELAY_RO              = 0xDD, // Feedback
        SYS_START_DELAY_RO                    = 0xDE, // Feedback
        SYS_AUTOSTART_F_TIME_RO               = 0xDF, // Feedback
        SYS_AUTOSTART_CF_TIME_RO              = 0xE0, // Feedback
        RATED_VOLTAGE_RO                      = 0xE1, // Feedback
        
        /// <summary>
        /// This run of copies has no single offset either: the three MB_ ones sit 350 below their
        /// setpoints (250 against 600), CT_RATIO_RO sits 367 below and TRACE_GO_DONE_RO 386 below.
        /// </summary>
        MB_SLAVE_ADDRESS_RO                   = 0xFA, // Feedback
        MB_BAUD_RATE_RO                       = 0xFB, // Feedback
        MB_PARITY_RO                          = 0xFC, // Feedback
        CT_RATIO_RO                           = 0xFD, // Feedback
        TRACE_GO_DONE_RO                      = 0xFE, // Feedback
        /// <summary>
        /// The serial number parts go in descending suffix order, _2 at 255, _1 at 256 and _0 at
        /// 257, so three consecutive registers read from 255 come back as parts 2, 1, 0. The
        /// setpoint copies at 902 to 904 keep the same order, 647 higher.
        /// </summary>
        SYS_SERIAL_NUM_2_RO                   = 0xFF, // Feedback
        SYS_SERIAL_NUM_1_RO                   = 0x100, // Feedback
        SYS_SERIAL_NUM_0_RO                   = 0x101, // Feedback

        /// <summary>
        /// At 258 (0x102); no setpoint in this map carries the same name without the _RO suffix.
        /// </summary>
        PARAM_ACCESS_LEVEL_RO                 = 0x102, // Feedback
        

        /// <summary>
        /// Runtime status runs 300 through 305.
        /// </summary>
        SYS_NULL_STAT                         = 0x12C, // Feedback
        SYS_NULL_TMR                          = 0x12D, // Feedback
        /// <summary>
        /// Though it carries no Feedback note, its address 302 is below 500, so a parameter list
        /// entry for it lands in Feedbacks.
        /// </summary>
        SYS_INT_HB                            = 0x12E,
        SYS_BG_HB                             = 0x12F, // Feedback
        SYS_MAG_CAL_STATUS                    = 0x130, // Feedback
        PARAM_STATE                           = 0x131, // Feedback

        /// <summary>
        /// Runs 400 through 406, so SYS_PEEK_n sits at 403 + n; SYS_PEEK_3 at 0x196 (406) is the
        /// highest feedback address here.
        /// </summary>
        SYS_USAGE_MIN                         = 0x190, // Feedback
        SYS_USAGE_MAX                         = 0x191, // Feedback
        SYS_USAGE_AVG                         = 0x192, // Feedback
        SYS_PEEK_0                            = 0x193, // Feedback
        SYS_PEEK_1                            = 0x194, // Feedback
        SYS_PEEK_2                            = 0x195, // Feedback
        SYS_PEEK_3                            = 0x196, // Feedback


        //Product Specific Adjustments - Setpoints
        PARAM_USER_CMD_REQ                   = 0x1F4, // Setpoint
        /// <summary>
        /// PARAM_USER_CMD_REQ just above sits at exactly 0x1F4, the 500 threshold, and counts as a
        /// setpoint because the test is &gt;=. The adjustments then run without gaps from 501
        /// through 524.
        /// </summary>
        SYS_AUTO_FAULT_RESET                 = 0x1F5, // Setpoint
        SYS_CONTROL_MODE                     = 0x1F6, // Setpoint
        CNT_CLOSE_THRESHOLD                  = 0x1F7, // Setpoint
        CNT_CLOSE_HYSTERESIS                 = 0x1F8, // Setpoint
        CNT_CLOSE_DELAY                      = 0x1F9, // Setpoint
        CNT_OPEN_DELAY                       = 0x1FA, // Setpoint
        RATED_CURRENT                        = 0x1FB, // Setpoint
        SYS_FAULT_RESET_DELAY                = 0x1FC, // Setpoint
        SYS_START_DELAY                      = 0x1FD, // Setpoint
        SYS_AUTOSTART_F_TIME                 = 0x1FE, // Setpoint
        SYS_AUTOSTART_CF_TIME                = 0x1FF, // Setpoint
        /// <summary>
        /// Fault limits come in threes per quantity (onset, clear and delay) from 512 through 523.
        /// </summary>
        I_LINE_OC_ONSET                      = 0x200, // Setpoint
        I_LINE_OC_CLEAR                      = 0x201, // Setpoint
        I_LINE_OC_DELAY                      = 0x202, // Setpoint
        I_TRAP_OC_ONSET                      = 0x203, // Setpoint
        I_TRAP_OC_CLEAR                      = 0x204, // Setpoint
        I_TRAP_OC_DELAY                      = 0x205, // Setpoint
        V_LINE_OV_ONSET                      = 0x206, // Setpoint
        V_LINE_OV_CLEAR                      = 0x207, // Setpoint
        V_LINE_OV_DELAY                      = 0x208, // Setpoint
        T_AMBIENT_OT_ONSET                   = 0x209, // Setpoint
        T_AMBIENT_OT_CLEAR                   = 0x20A, // Setpoint
        T_AMBIENT_OT_DELAY                   = 0x20B, // Setpoint
        RATED_VOLTAGE                        = 0x20C, // Setpoint

        /// <summary>
        /// Addresses 525 to 534 have no member; these two are 535 and 536.
        /// </summary>
        SYS_RESET                            = 0x217, // Setpoint
        PARAM_KEY                            = 0x218, // Setpoint

        /// <summary>
        /// 600 through 603, with the three settable ones mirrored by _RO feedbacks 350 lower.
        /// </summary>
        MB_SLAVE_ADDRESS                     = 0x258, // Setpoint
        MB_BAUD_RATE                         = 0x259, // Setpoint
        MB_PARITY                            = 0x25A, // Setpoint
        MB_SAVE_SET_FLAG                     = 0x25B, // Setpoint

        /// <summary>
        /// CT_RATIO is 620 and TRACE_GO_DONE is 640.
        /// </summary>
        CT_RATIO                             = 0x26C, // Setpoint
        TRACE_GO_DONE                        = 0x280, // Setpoint

        /// <summary>
        /// At 700, followed directly by the calibration group at 701 through 708.
        /// </summary>
        SYS_NULL_EN                          = 0x2BC, // Setpoint

        SYS_MAG_CAL_ENABLE                   = 0x2BD, // Setpoint
        SYS_I_LINE_CAL_A                     = 0x2BE, // Setpoint
        SYS_I_LINE_CAL_B                     = 0x2BF, // Setpoint
        SYS_I_LINE_CAL_C                     = 0x2C0, // Setpoint
        SYS_I_TUNE_CAL_A                     = 0x2C1, // Setpoint
        SYS_I_TUNE_CAL_B                     = 0x2C2, // Setpoint
        SYS_I_TUNE_CAL_C                     = 0x2C3, // Setpoint
        SYS_MAG_CAL_TOL                      = 0x2C4, // Setpoint

        /// <summary>
        /// Scalars and offsets for THD take 720 through 723.
        /// </summary>
        V_THD_SCALAR                         = 0x2D0, // Setpoint
        I_THD_SCALAR                         = 0x2D1, // Setpoint
        V_THD_OFFSET                         = 0x2D2, // Setpoint
        I_THD_OFFSET                         = 0x2D3, // Setpoint

        /// <summary>
        /// Voltage scalars run 740 through 752. Load and trap voltages have only A and C entries,
        /// so V_LOAD_SCALAR_C follows V_LOAD_SCALAR_A directly at 0x2E8.
        /// </summary>
        V_LINE_SCALAR_A                      = 0x2E4, // Setpoint
        V_LINE_SCALAR_B                      = 0x2E5, // Setpoint
        V_LINE_SCALAR_C                      = 0x2E6, // Setpoint
        V_LOAD_SCALAR_A                      = 0x2E7, // Setpoint
        V_LOAD_SCALAR_C                      = 0x2E8, // Setpoint
        V_TRAP_SCALAR_A                      = 0x2E9, // Setpoint
        V_TRAP_SCALAR_C                      = 0x2EA, // Setpoint
        V_DIFF_LINE_A_SCALAR                 = 0x2EB, // Setpoint
        V_DIFF_LINE_B_SCALAR                 = 0x2EC, // Setpoint
        V_DIFF_LINE_C_SCALAR                 = 0x2ED, // Setpoint
        V_DIFF_TUNE_A_SCALAR                 = 0x2EE, // Setpoint
        V_DIFF_TUNE_B_SCALAR                 = 0x2EF, // Setpoint
        V_DIFF_TUNE_C_SCALAR                 = 0x2F0, // Setpoint

        /// <summary>
        /// Current scalars for phases A and C take 753 to 756, followed by the ambient scalar at
        /// 757 and four RMS scalars at 758 to 761.
        /// </summary>
        I_LINE_SCALAR_A                      = 0x2F1, // Setpoint
        I_LINE_SCALAR_C                      = 0x2F2, // Setpoint
        I_LOAD_SCALAR_A                      = 0x2F3, // Setpoint
        I_LOAD_SCALAR_C                      = 0x2F4, // Setpoint

        T_AMBIENT_SCALAR                     = 0x2F5, // Setpoint

        V_LINE_RMS_SCALAR                    = 0x2F6, // Setpoint
        V_LOAD_RMS_SCALAR                    = 0x2F7, // Setpoint
        I_LINE_RMS_SCALAR                    = 0x2F8, // Setpoint
        I_LOAD_RMS_SCALAR                    = 0x2F9, // Setpoint

        /// <summary>
        /// Offsets run 762 through 779, each 22 past the scalar in the same position:
        /// V_LINE_A_OFFSET 0x2FA (762) against V_LINE_SCALAR_A 0x2E4 (740), T_AMBIENT_OFFSET 779
        /// against T_AMBIENT_SCALAR 757. In that layout the two V_TUNE offsets fall opposite the
        /// V_TRAP scalars, and the four RMS scalars have no offsets.
        /// </summary>
        V_LINE_A_OFFSET                      = 0x2FA, // Setpoint
        V_LINE_B_OFFSET                      = 0x2FB, // Setpoint
        V_LINE_C_OFFSET                      = 0x2FC, // Setpoint
        V_LOAD_A_OFFSET                      = 0x2FD, // Setpoint
        V_LOAD_C_OFFSET                      = 0x2FE, // Setpoint
        V_TUNE_A_OFFSET                      = 0x2FF, // Setpoint
        V_TUNE_C_OFFSET                      = 0x300, // Setpoint
        V_DIFF_LINE_A_OFFSET                 = 0x301, // Setpoint
        V_DIFF_LINE_B_OFFSET                 = 0x302, // Setpoint
        V_DIFF_LINE_C_OFFSET                 = 0x303, // Setpoint
        V_DIFF_TUNE_A_OFFSET                 = 0x304, // Setpoint
        V_DIFF_TUNE_B_OFFSET                 = 0x305, // Setpoint
        V_DIFF_TUNE_C_OFFSET                 = 0x306, // Setpoint

        I_LINE_A_OFFSET                      = 0x307, // Setpoint
        I_LINE_C_OFFSET                      = 0x308, // Setpoint
        I_LOAD_A_OFFSET                      = 0x309, // Setpoint
        I_LOAD_C_OFFSET                      = 0x30A, // Setpoint

        T_AMBIENT_OFFSET                     = 0x30B, // Setpoint

        /// <summary>
        /// Gain at 800, then estimator settings on consecutive addresses 801 through 824: three
        /// line and three tune scalars, then the same six for decay.
        /// </summary>
        I_TUNE_TAP_GAIN                      = 0x320, // Setpoint

        I_LINE_EST_A_SCALAR                  = 0x321, // Setpoint
        I_LINE_EST_B_SCALAR                  = 0x322, // Setpoint
        I_LINE_EST_C_SCALAR                  = 0x323, // Setpoint
        
        I_TUNE_EST_A_SCALAR                  = 0x324, // Setpoint
        I_TUNE_EST_B_SCALAR                  = 0x325, // Setpoint
        I_TUNE_EST_C_SCALAR                  = 0x326, // Setpoint

        I_LINE_EST_A_INT_DECAY               = 0x327, // Setpoint
        I_LINE_EST_B_INT_DECAY               = 0x328, // Setpoint
        I_LINE_EST_C_INT_DECAY               = 0x329, // Setpoint
        
        I_TUNE_EST_A_INT_DECAY               = 0x32A, // Setpoint
        I_TUNE_EST_B_INT_DECAY               = 0x32B, // Setpoint
        I_TUNE_EST_C_INT_DECAY               = 0x32C, // Setpoint

        /// <summary>
        /// Sine and cosine entries alternate per phase, so line phase A takes 813 and 814 and tune
        /// phase C ends the group at 824.
        /// </summary>
        I_LINE_EST_A_SIN_NULL                = 0x32D, // Setpoint
        I_LINE_EST_A_COS_NULL                = 0x32E, // Setpoint
        I_LINE_EST_B_SIN_NULL                = 0x32F, // Setpoint
        I_LINE_EST_B_COS_NULL                = 0x330, // Setpoint
        I_LINE_EST_C_SIN_NULL                = 0x331, // Setpoint
        I_LINE_EST_C_COS_NULL                = 0x332, // Setpoint
        
        I_TUNE_EST_A_SIN_NULL                = 0x333, // Setpoint
        I_TUNE_EST_A_COS_NULL                = 0x334, // Setpoint
        I_TUNE_EST_B_SIN_NULL                = 0x335, // Setpoint
        I_TUNE_EST_B_COS_NULL                = 0x336, // Setpoint
        I_TUNE_EST_C_SIN_NULL                = 0x337, // Setpoint
        I_TUNE_EST_C_COS_NULL                = 0x338, // Setpoint

        /// <summary>
        /// Sits alone at 900.
        /// </summary>
        BOOTLOADER_START                     = 0x384, // Setpoint

        /// <summary>
        /// At 901, followed by the serial number parts at 902 to 904.
        /// </summary>
        SYS_CPU_THRESHOLD                    = 0x385, // Setpoint
        SYS_SERIAL_NUM_2                     = 0x386, // Setpoint
        SYS_SERIAL_NUM_1                     = 0x387, // Setpoint
        SYS_SERIAL_NUM_0                     = 0x388, // Setpoint
        
        /// <summary>
        /// SYS_POKE_n is 950 + n and SYS_PEEK_ADDR_n is 954 + n, so the map ends at 957.
        /// </summary>
        SYS_POKE_0                           = 0x3B6, // Setpoint
        SYS_POKE_1                           = 0x3B7, // Setpoint
        SYS_POKE_2                           = 0x3B8, // Setpoint
        SYS_POKE_3                           = 0x3B9, // Setpoint
        
        
        SYS_PEEK_ADDR_0                      = 0x3BA, // Setpoint
        SYS_PEEK_ADDR_1                      = 0x3BB, // Setpoint
        SYS_PEEK_ADDR_2                      = 0x3BC, // Setpoint
        SYS_PEEK_ADDR_3                      = 0x3BD, // Setpoint
    };

    /// <summary>
    /// __ is 0, the test entry 1, and the production models 0x65 to 0x69, that is 101 to 105 in a
    /// row. A number with no member, such as 2, still casts to Models without error and prints as
    /// the bare number.
    /// </summary>
    public enum Models
    {
        __ = 0,
        
        //Test_Models
        Datasim_Datasim_ = 1,       // Datasim (Datasim)
        
        // Production_Models
        HGP_400V_50Hz = 0x65,       // HGP 400V, 50Hz
        HGP_600V_50Hz = 0x66,       // HGP 600V, 50Hz
        HGP_480V_60Hz = 0x67,       // HGP 480V, 60Hz
        HGP_600V_60Hz = 0x68,       // HGP 600V, 60Hz
        HGP_690V_60Hz = 0x69,       // HGP 690V, 60Hz
    };

    /// <summary>
    /// Several members share the value 10, so they compare equal: DataCategory.VOLTAGE ==
    /// DataCategory.CURRENT is true. Turning 10 back into a name with ToString or Enum.GetName
    /// yields just one of them, and the runtime does not specify which.
    /// </summary>
    public enum DataCategory
    {
        /// <summary>
        /// Where the value serves as the scale in the note, a raw reading divided by it gives whole
        /// units: 2305 tenths of a volt over 10 is 230.5 volts.
        /// </summary>
        VOLTAGE = 10, // 1/10th volts
        CURRENT = 10, // 1/10th amps
        /// <summary>
        /// At 0, SOFTWARE cannot be a divisor; integer division by it throws DivideByZeroException.
        /// </summary>
        SOFTWARE = 0,
        BAUD = 10,
        /// <summary>
        /// Readings run 0 to 1000, so 950 over 1000 is a power factor of 0.95.
        /// </summary>
        POWER_FACTOR = 1000, //1/1000ths , 0-1000
        FREQUENCY = 10, // 1/10th hz
        SPECTRUM = 10, // deg/10 or %/10

        /// <summary>
        /// From here the numbers follow no power of ten: POWER is 1 for plain VA, while ROTATION
        /// and LOCK hold 2 and 3 even though their readings are an enum and a 1/0 flag.
        /// </summary>
        POWER = 1, // VA
        ROTATION = 2, // enum
        LOCK = 3, // 1/0

    };

    // trace buffer channel mappings
    public enum UiTraceChannelMap
    {
        // code changes required for any changes to this enumerate
        TRACE_CHANNEL_V_LINE_AB = 0x00,
        /// <summary>
        /// Channels 0 to 11 use the same order and numbers as SpectrumChannels, and channel n maps
        /// to TraceChannels entries 2n and 2n + 1.
        /// </summary>
        TRACE_CHANNEL_V_LINE_BC = 0x01,
        TRACE_CHANNEL_V_LINE_CA = 0x02,
        TRACE_CHANNEL_I_LINE_A = 0x03,
        TRACE_CHANNEL_I_LINE_B = 0x04,
        TRACE_CHANNEL_I_LINE_C = 0x05,
        TRACE_CHANNEL_V_LOAD_AB = 0x06,
        TRACE_CHANNEL_V_LOAD_BC = 0x07,
        TRACE_CHANNEL_V_LOAD_CA = 0x08,
        TRACE_CHANNEL_I_LOAD_A = 0x09,
        TRACE_CHANNEL_I_LOAD_B = 0x0A,
        TRACE_CHANNEL_I_LOAD_C = 0x0B,
        /// <summary>
        /// 12 is the count of the channels above, not a channel itself, so it can bound loops and
        /// size arrays; TraceChannels and SpectrumChannels have no member for it.
        /// </summary>
        TRACE_CHANNEL_NUM = 0x0C
    };

    /// <summary>
    /// Implicitly numbered 0 to 3 in declaration order.
    /// </summary>
    public enum WaveformTypes
    {
        LineVoltage=0,
        LineCurrent,
        LoadVoltage,
        LoadCurrent,
    }

    /// <summary>
    /// USER is 0, TECH 1 and FACTORY 2; NUM is 3, the count of levels, not a level.
    /// </summary>
    public enum ParamAccessLevel
    {
        USER = 0,
        TECH,
        FACTORY,
        NUM
    }
    
    /// <summary>
    /// Implicitly numbered: FORCE_OPEN 0, FORCE_CLOSE 1, AUTOMATIC 2, EXTERNAL 3.
    /// </summary>
    public enum SystemControlModes
    {
        FORCE_OPEN,
        FORCE_CLOSE,
        AUTOMATIC,
        EXTERNAL,
    }

    /// <summary>
    /// Numbered 0 to 14, with NUM 15 as the count. FORCE_OPEN is 4 and EXTERNAL 8 here but 0 and 3
    /// in SystemControlModes, so a mode cannot be cast to a state.
    /// </summary>
    public enum SystemStates
    {
        INIT,
        INIT_PARAMS,
        FAULT_INHIBIT,
        RESET,
        FORCE_OPEN,
        FORCE_CLOSE,
        AUTO_OPEN,
        AUTO_CLOSE,
        EXTERNAL,
        FAULT,
        CALIBRATE_OFFSETS,
        CALIBRATE_MAG,
        NO_COM,
        COM_CONFIG,
        CALIBRATE_CHECK,
        NUM,
    }

    // trace channels as read from the device: each UiTraceChannelMap channel in two blocks of 96 registers
    public enum TraceChannels
    {
        /// <summary>
        /// Entry index is 2 × the UiTraceChannelMap number plus the block number minus 1: I_LINE_A
        /// is 3 there, so its blocks are 6 and 7. Twenty-four blocks of 96 registers make 2304
        /// registers in all.
        /// </summary>
        TRACE_CHANNEL_V_LINE_AB_1 = 0,
        TRACE_CHANNEL_V_LINE_AB_2 = 1,
        TRACE_CHANNEL_V_LINE_BC_1 = 2,
        TRACE_CHANNEL_V_LINE_BC_2 = 3,
        TRACE_CHANNEL_V_LINE_CA_1 = 4,
        TRACE_CHANNEL_V_LINE_CA_2 = 5,
        TRACE_CHANNEL_I_LINE_A_1 = 6,
        TRACE_CHANNEL_I_LINE_A_2 = 7,
        TRACE_CHANNEL_I_LINE_B_1 = 8,
        TRACE_CHANNEL_I_LINE_B_2 = 9,
        TRACE_CHANNEL_I_LINE_C_1 = 10,
        TRACE_CHANNEL_I_LINE_C_2 = 11,
        TRACE_CHANNEL_V_LOAD_AB_1 = 12,
        TRACE_CHANNEL_V_LOAD_AB_2 = 13,
        TRACE_CHANNEL_V_LOAD_BC_1 = 14,
        TRACE_CHANNEL_V_LOAD_BC_2 = 15,
        TRACE_CHANNEL_V_LOAD_CA_1 = 16,
        TRACE_CHANNEL_V_LOAD_CA_2 = 17,
        TRACE_CHANNEL_I_LOAD_A_1 = 18,
        TRACE_CHANNEL_I_LOAD_A_2 = 19,
        TRACE_CHANNEL_I_LOAD_B_1 = 20,
        TRACE_CHANNEL_I_LOAD_B_2 = 21,
        TRACE_CHANNEL_I_LOAD_C_1 = 22,
        /// <summary>
        /// The last index, 23, is the second block of channel 11, I_LOAD_C.
        /// </summary>
        TRACE_CHANNEL_I_LOAD_C_2 = 23,
    }

    // spectrum channels, 50 registers each from register 2304
    public enum SpectrumChannels
    {
        /// <summary>
        /// The numbers match UiTraceChannelMap member for member, so a cast between the two keeps
        /// the channel. Twelve channels of 50 registers take 600 registers in all.
        /// </summary>
        FFT_CHANNEL_V_LINE_AB = 0,
        FFT_CHANNEL_V_LINE_BC = 1,
        FFT_CHANNEL_V_LINE_CA = 2,
        FFT_CHANNEL_I_LINE_A = 3,
        FFT_CHANNEL_I_LINE_B = 4,
        FFT_CHANNEL_I_LINE_C = 5,
        FFT_CHANNEL_V_LOAD_AB = 6,
        FFT_CHANNEL_V_LOAD_BC = 7,
        FFT_CHANNEL_V_LOAD_CA = 8,
        FFT_CHANNEL_I_LOAD_A = 9,
        FFT_CHANNEL_I_LOAD_B = 10,
        FFT_CHANNEL_I_LOAD_C = 11,
    }

    /// <summary>
    /// Only 3, 4 and 6 are named; any other code casts without error but has no member name.
    /// </summary>
    public enum FunctionCodes
    {
        READ_HOLDING_REGS = 3,
        READ_ANALOG_INPUT = 4,
        WRITE_HOLDING_REGS = 6,
    }
}
