// Stand-in for the maker's VelleNix device SDK: the logger models.
namespace VelleNix
{
    public partial class Device
    {
        /// <summary>
        /// The logger models the SDK knows.
        /// </summary>
        public enum DeviceModel
        {
            Unknown,
            ADT0AUSB, BlueTooth, EL_USB_CO, EL_USB_CO_RH_TC, EL_USB_DP, EL_USB_DP300, EL_USB_RC, EL_USB_RCG,
            EL_USB_RCWiFi, EL_USB_RH_DP, EL_USB_RH_TC_I, EL_USB_RH_TC_II, EL_USB_RH_TC_IV, EL_USB_RH_TC_LCD, EL_USB_TC, EL_USB_TC_2,
            EL_USB_TC_I, EL_USB_TC_II, EL_USB_TC_LCD, EventLogRH, EventLogRHLCD, HiTempUx, Hx94C_2Temp_Plus, Hx94C_Graph,
            Hx94C_Jack_2Temp, Hx94C_Jack_RH, Hx94C_Jack_T, Hx94C_RH_Trend, Hx94C_T, Hx94C_TS, Hx94C_Trend, Hx94C_V,
            Hx94C_VS, ICEMicroTempRH_TC, ICEMicroTempRH_TC2, ICEMicroTemp_TC, ICEUSB_I, ICEUSB_II, ICE_TC, KSC10,
            LCS, LogBook, MicroTemp, MicroTempLR, MicroTempRH, Microlite, MiniMTA, Mx2001, OM_5R1_Analog,
            OM_AC_ACDC200, OM_CP_Current, OM_CP_CustTemp, OM_CP_CustV, OM_CP_Mini, OM_CP_Mux28, OM_CP_Mux28_T, OM_CP_RH,
            OM_CP_RTD, OM_CP_StrainGauge, OM_CP_TC, OM_CP_Therm0, OM_CP_Therm1, OM_CP_Therm_T, OM_CP_Thermocouple, OM_CP_V,
            OM_CP_V_1, OM_CP_Volt1, OM_CP_Volt_1, OM_HAH_1002, OM_HAH_1012, OM_HAH_1032, OM_HAH_1042, OM_HAH_Certified,
            OM_HAH_D_1002, OM_HAH_D_1012, OM_HAH_D_T_1002, OM_HAH_D_T_1012, OM_IO4L_Analog, OM_MAC_1Temp, OM_MAC_1Volt, OM_MAC_2Temp,
            OM_MAC_2Volt, OM_MAC_Iso_Plus, OM_MAC_RH1, OM_MAC_RH2, OM_MAC_RHT, OM_MAC_RHTS, OM_MAC_RTD1, OM_MAC_RTD2,
            OM_MAC_RTD4, OM_MAC_StrainGauge, OM_MAC_TC8, OM_MAC_TSTThermRTD4, OM_MAC_TemperaturePressure, OM_MAC_Th1, OM_MAC_Th2, OM_MAC_Th4,
            OM_MAC_Therm1, OM_MAC_Therm2, OM_MAC_Therm4, OM_Model16, OM_Model178, OM_Model180, OM_Model181, OM_Model210,
            OM_Model212, OM_Model216, OM_Model217, OM_Model222, OM_Model228, OM_Model24, OM_Model257, OM_Model260,
            OM_Model261, OM_Model265, OM_Model280, OM_Model282, OM_Model283, OM_Model29, OM_Model290, OM_Model291,
            OM_Model292, OM_Model293, OM_Model294, OM_Model298, OM_Model299, OM_Model300, OM_Model301, OM_Model302,
            OM_Model303, OM_Model304, OM_Model305, OM_Model306, OM_Model320, OM_Model321, OM_Model322, OM_Model323,
            OM_Model324, OM_Model328, OM_Model338, OM_Model340, OM_Model341, OM_Model368, OM_Model369, OM_Model371,
            OM_Model372, OM_Model373, OM_Model374, OM_Model375, OM_Model376, OM_Model377, OM_Model378, OM_Model381,
            OM_Model382, OM_Model383, OM_Model391, OM_Model392, OM_Model393, OM_Model394, OM_Model395, OM_Model400,
            OM_Model401, OM_Model406, OM_Model407, OM_Model409, OM_Model410, OM_Model414, OM_Model52, OM_Model53,
            OM_Model81, OM_Model82, OM_SmartSensor_S_TMB46_I, OM_SmartSensor_UnivT, OctPro, OctavePro, OnSetRhTempU30, OnSetU30,
            Powerlink, RFID, RFR, RHTx2001, RTP, RhTempUx, SD1, SD2,
            SD3, T4ICe, T4IWP, T4Pro, T4Pro2, T4i_TC, TH3001DUX, TP1001,
            TP3001LUX, TemperatureOnly, TrackIt, TrackItTemperature, TriggeredMRDT5, TriggeredMRDT5_GTLC, Tx2001, UsbTCTC_1000,
            UsbTCTC_500, UsbTEA, UsbTEP3000, UsbTEP4032, UsbTEP4032_5X, UsbTGTS01, UsbTR54D, UsbTRTD,
            UsbTRTD_HV, UsbTSL_ALPHA, UsbTSP3000, UsbTSTH, UsbTSTH12, UsbTSTH13, UsbTSTH8, VT8001BWLUX,
            VelleNix2501, VelleNix3101A, VelleNix3106, VelleNix400S, il10, il12, il26, il7,
            lt1, lt10, lt2, lt3, lt4, lt5, lt7, lt8,
            lt9, miWave, mt45, mt46, mt47, mt48, mt49, mt50,
            mt6, mt7, rc12, rc13, rc17, rc21, rc22, rc29,
            rc31, rc32, rc33, rc34, rc36, rc4, rc7, ut1,
            IntelliFlex,
            PR140, CO2,
        }
    }
}
