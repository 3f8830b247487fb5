/*
 * Two bindable models. SOSCompositionModel collects a gas mixture as 21 mole-percent components,
 * plus a reference and a test pressure and temperature, each with its own unit.
 * CalculationResultModel stores the computed properties, such as speed of sound, densities,
 * compressibility factors and heat capacities. The composition model stores raw values in whatever
 * unit was chosen and converts them on read: Total, PaPb, kPaPf, PaPf, KTb, CTf and KTf are
 * recomputed from the fields on each read and never cached. Every stored result is returned
 * rounded to 8 decimal places, while the field keeps the raw double.
 */
using GalriTra.Base.ViewModel;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Helper;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace GalriTra.Module.DAL.Model
{
    /// <summary>
    /// 组分模型
    /// </summary>
    public class SOSCompositionModel : ViewModelBase
    {
        #region 属性        
        /// <summary>
        /// Each component setter passes "Total" as an extra name to SetProperty, so a change to any
        /// fraction is also reported for the summed Total. A new component needs that extra name
        /// and an entry in Total. The setters do not check the [Range] bounds themselves; values
        /// outside 0–100 are stored as given and are flagged only by a validator that reads the
        /// attribute.
        /// </summary>
        private double helium;
        /// <summary>
        /// 氦气
        /// </summary>
        [Description("Component,He")]
        [Range(0, 100, ErrorMessage = "0--100")]
        public double Helium
        {
            get { return helium; }
            set { SetProperty(ref helium, value, "Helium", "Total"); }
        }

        private double hydrogen;
        /// <summary>
        /// 氢气
        /// </summary>
        [Description("Component,H2")]
        [Range(0, 100, ErrorMessage = "0--100")]
        public double Hydrogen
        {
            get { return hydrogen; }
            set { SetProperty(ref hydrogen, value, "Hydrogen", "Total"); }
        }

        private double nitrogen;
        /// <summary>
        /// 氮气
        /// </summary>
        [Description("Component,N2")]
        [Range(0, 100, ErrorMessage = "0--100")]
        public double Nitrogen
        {
            get { return nitrogen; }
            set { SetProperty(ref nitrogen, value, "Nitrogen", "Total"); }
        }

        private double cO2;
        /// <summary>
        /// 二氧化碳
        /// </summary>
        [Description("Component,CO2")]
        [Range(0, 100, ErrorMessage = "0--100")]
        public double CO2
        {
            get { return cO2; }
            set { SetProperty(ref cO2, value, "CO2", "Total"); }
        }

        private double h2S;
        /// <summary>
        /// 硫化氢
        /// </summary>
        [Description("Component,H2S")]
        [Range(0, 100, ErrorMessage = "0--100")]
        public double H2S
        {
            get { return h2S; }
            set { SetProperty(ref h2S, value, "H2S", "Total"); }
        }

        private double methane;
        /// <summary>
        /// 甲烷
        /// </summary>
        [Description("Component,CH4")]
        [Range(0, 100, ErrorMessage = "0--100")]
        public double Methane
        {
            get { return methane; }
            set { SetProperty(ref methane, value, "Methane", "Total"); }
        }

        private double ethane;
        /// <summary>
        /// 乙烷
        /// </summary>
        [Description("Component,C2H6")]
        [Range(0, 100, ErrorMessage = "0--100")]
        public double Ethane
        {
            get { return ethane; }
            set { SetProperty(ref ethane, value, "Ethane", "Total"); }
        }

        private double propane;
        /// <summary>
        /// 丙烷
        /// </summary>
        [Description("Component,C3H8")]
        [Range(0, 100, ErrorMessage = "0--100")]
        public double Propane
        {
            get { return propane; }
            set { SetProperty(ref propane, value, "Propane", "Total"); }
        }

        private double iButane;
        /// <summary>
        /// 异丁烷
        /// </summary>
        [Description("Component,iC4H10")]
        [Range(0, 100, ErrorMessage = "0--100")]
        public double IButane
        {
            get { return iButane; }
            set { SetProperty(ref iButane, value, "IButane", "Total"); }
        }

        private double nButane;
        /// <summary>
        /// 正丁烷
        /// </summary>
        [Description("Component,nC4H10")]
        [Range(0, 100, ErrorMessage = "0--100")]
        public double NButane
        {
            get { return nButane; }
            set { SetProperty(ref nButane, value, "NButane", "Total"); }
        }

        private double iPentane;
        /// <summary>
        /// 异戊烷
        /// </summary>
        [Description("Component,iC5H12")]
        [Range(0, 100, ErrorMessage = "0--100")]
        public double IPentane
        {
            get { return iPentane; }
            set { SetProperty(ref iPentane, value, "IPentane", "Total"); }
        }

        private double nPentane;
        /// <summary>
        /// 正戊烷
        /// </summary>
        [Description("Component,nC5H12")]
        [Range(0, 100, ErrorMessage = "0--100")]
        public double NPentane
        {
            get { return nPentane; }
            set { SetProperty(ref nPentane, value, "NPentane", "Total"); }
        }

        private double nHexane;
        /// <summary>
        /// 正己烷
        /// </summary>
        [Description("Component,nC6H14")]
        [Range(0, 100, ErrorMessage = "0--100")]
        public double NHexane
        {
            get { return nHexane; }
            set { SetProperty(ref nHexane, value, "NHexane", "Total"); }
        }

        private double nHeptane;
        /// <summary>
        /// 正庚烷
        /// </summary>
        [Description("Component,nC7")]
        [Range(0, 100, ErrorMessage = "0--100")]
        public double NHeptane
        {
            get { return nHeptane; }
            set { SetProperty(ref nHeptane, value, "NHeptane", "Total"); }
        }

        private double nOctane;
        /// <summary>
        /// 正辛烷
        /// </summary>
        [Description("Component,nC8")]
        [Range(0, 100, ErrorMessage = "0--100")]
        public double NOctane
        {
            get { return nOctane; }
            set { SetProperty(ref nOctane, value, "NOctane", "Total"); }
        }

        private double nNonane;
        /// <summary>
        /// 正壬烷
        /// </summary>
        [Description("Component,nC9")]
        [Range(0, 100, ErrorMessage = "0--100")]
        public double NNonane
        {
            get { return nNonane; }
            set { SetProperty(ref nNonane, value, "NNonane", "Total"); }
        }

        private double nDecane;
        /// <summary>
        /// 正癸烷
        /// </summary>
        [Description("Component,nC10H22")]
        [Range(0, 100, ErrorMessage = "0--100")]
        public double NDecane
        {
            get { return nDecane; }
            set { SetProperty(ref nDecane, value, "NDecane", "Total"); }
        }

        private double argon;
        /// <summary>
        /// 氩气
        /// </summary>
        [Description("Component,Ar")]
        [Range(0, 100, ErrorMessage = "0--100")]
        public double Argon
        {
            get { return argon; }
            set { SetProperty(ref argon, value, "Argon", "Total"); }
        }

        private double water;
        /// <summary>
        /// 水
        /// </summary>
        [Description("Component,H2O")]
        [Range(0, 100, ErrorMessage = "0--100")]
        public double Water
        {
            get { return water; }
            set { SetProperty(ref water, value, "Water", "Total"); }
        }

        private double cO;
        /// <summary>
        /// 一氧化碳
        /// </summary>
        [Description("Component,CO")]
        [Range(0, 100, ErrorMessage = "0--100")]
        public double CO
        {
            get { return cO; }
            set { SetProperty(ref cO, value, "CO", "Total"); }
        }

        private double o2;
        /// <summary>
        /// 氧气
        /// </summary>
        [Description("Component,O2")]
        [Range(0, 100, ErrorMessage = "0--100")]
        public double O2
        {
            get { return o2; }
            set { SetProperty(ref o2, value, "O2", "Total"); }
        }


        /// <summary>
		/// 总的摩尔百分比
		/// </summary>
		public double Total
        {
            // A plain sum of all 21 stored components, recomputed on each read and not forced to
            // 100. Example: Methane 90, Ethane 5, Nitrogen 5 and the rest 0 give 100; leaving
            // Nitrogen at 0 gives 95.
            get { return O2 + CO + Water + Argon + NDecane + NNonane + NOctane + NHeptane + NHexane + NPentane + IPentane + NButane + IButane + Propane + Ethane + Methane + H2S + CO2 + Nitrogen + Hydrogen + Helium; }
        }

        /// <summary>
        /// Default reference pressure, read in PbPressureUnit. The number is not rescaled when that
        /// unit is changed.
        /// </summary>
        private double pb = 101.325; //参比压力
        /// <summary>
        /// 参考压力
        /// </summary>
        public double Pb
        {
            get { return pb; }
            set { SetProperty(ref pb, value, "Pb"); }
        }

        /// <summary>
		/// Pa(kP/a)参考压力
		/// </summary>
		public double PaPb
        {
            get
            {
                // Converts Pb from PbPressureUnit through UnitHelper and multiplies the helper's
                // result by 1000 for pascals. It is recomputed on each read, so changing either Pb
                // or the unit changes the result.
                return (UnitHelper.PressureUnitStandardTokPa(PbPressureUnit, Pb) * 1000f);
            }
        }

        /// <summary>
        /// Default test pressure, read in PfPressureUnit. kPaPf converts it with its own factor
        /// table and PaPf goes through UnitHelper, so a unit handled by only one of these paths
        /// gives different results in the two properties.
        /// </summary>
        private double pf = 101; //试验压力
        /// <summary>
        /// 试验压力
        /// </summary>
        public double Pf
        {
            get { return pf; }
            set { SetProperty(ref pf, value, "Pf"); }
        }

        /// <summary>
        /// kPa(表)试验压力
        /// </summary>
        public double kPaPf
        {
            get
            {
                // Starts from the raw pf, so a unit matching none of the five branches is returned
                // unconverted. Example: Pf 10 in psig gives 68.96551609…, rounded to 68.9655; Pf 2
                // in bar gives 200; Pf 500 in Pa gives 0.5.
                double dPf = pf;
                if (this.PfPressureUnit == PressureUnitEnum.psig) //psig
                    dPf = 6.896551609039307 * pf;
                else if (this.PfPressureUnit == PressureUnitEnum.kgfPercm2)//kgf/cm2
                    dPf = 98.066131591796875d * pf;
                else if (this.PfPressureUnit == PressureUnitEnum.bar) //1 bar = 100 kPa（表） 
                    dPf = pf * 100;
                else if (this.PfPressureUnit == PressureUnitEnum.kPa)
                    dPf = pf;
                else if (this.PfPressureUnit == PressureUnitEnum.Pa)
                    dPf = pf / 1000;
                // Rounds to 4 decimals, then narrows to float before widening back to double, so
                // the result carries float precision (about 7 significant digits) rather than full
                // double precision.
                return Convert.ToSingle(Math.Round(dPf, 4)); //KPa
            }
        }

        /// <summary>
		/// Pa(kP/a)试验压力
		/// </summary>
		public double PaPf
        {
            get
            {
                // Unlike PaPb, pf is narrowed to float before it reaches UnitHelper, so the pascal
                // value is based on a float copy of the test pressure.
                return (UnitHelper.PressureUnitStandardTokPa(PfPressureUnit, (float)pf) * 1000f);
            }
        }


        /// <summary>
        /// Default reference temperature, read in TbTemperatureUnit. Like the pressures, it is
        /// stored as entered and converted only by the getters.
        /// </summary>
        private double tb = 15; //参比温度 
        /// <summary>
        /// 参考温度
        /// </summary>
        public double Tb
        {
            get { return tb; }
            set { SetProperty(ref tb, value, "Tb"); }
        }

        /// <summary>
        /// K 参考温度
        /// </summary>
        public double KTb
        {
            get
            {
                // Falls back to the raw Tb when TbTemperatureUnit is none of F, C or K. Example:
                // 59 in F gives (59 − 32) × 5 / 9 = 15, plus 273.15 = 288.15 K; 15 in C also gives
                // 288.15.
                double dKTb = Tb;
                if (TbTemperatureUnit == TemperatureUnitEnum.F) //华氏度
                    dKTb = (tb - 32) * 5 / 9 + 273.15;
                else if (TbTemperatureUnit == TemperatureUnitEnum.C) //摄氏度
                    dKTb = Tb + 273.15;
                else if (TbTemperatureUnit == TemperatureUnitEnum.K) //开氏度
                    dKTb = Tb;
                return dKTb;
            }
        }

        /// <summary>
        /// Default test temperature, read in TfTemperatureUnit. Both CTf and KTf convert from this
        /// raw value.
        /// </summary>
        private double tf = 15; //试验温度  
        /// <summary>
        /// 试验温度
        /// </summary>
        public double Tf
        {
            get { return tf; }
            set { SetProperty(ref tf, value, "Tf"); }
        }

        /// <summary>
        /// 摄氏温度
        /// </summary>
        public double CTf
        {
            get
            {
                // Same fallback as KTb: an unmatched unit returns Tf unchanged. Example: 300 in K
                // gives 26.85 °C, and 212 in F gives 100 °C.
                double dCTf = tf;
                if (TfTemperatureUnit == TemperatureUnitEnum.F) //华氏度
                    dCTf = (Tf - 32) * 5 / 9;
                else if (TfTemperatureUnit == TemperatureUnitEnum.C) //摄氏度
                    dCTf = Tf;
                else if (TfTemperatureUnit == TemperatureUnitEnum.K) //开氏度
                    dCTf = Tf - 273.15;
                return dCTf;
            }
        }

        /// <summary>
		/// K 试验温度
		/// </summary>
		public double KTf
        {
            get
            {
                // Mirrors KTb for the test temperature, so KTf equals CTf + 273.15 for each of the
                // three handled units. Example: 68 in F gives 20 °C and 293.15 K.
                double dKTf = tf;
                if (TfTemperatureUnit == TemperatureUnitEnum.F) //华氏度
                    dKTf = (Tf - 32) * 5 / 9 + 273.15;
                else if (TfTemperatureUnit == TemperatureUnitEnum.C) //摄氏度
                    dKTf = Tf + 273.15;
                else if (TfTemperatureUnit == TemperatureUnitEnum.K) //开氏度
                    dKTf = Tf;
                return dKTf;
            }
        }

        /// <summary>
        /// The four unit fields are copied from GlobalDataParameter.SystemSetting once, when the
        /// model is constructed. A later change to the system setting does not reach an existing
        /// instance, and changing a unit here does not rescale Pb, Pf, Tb or Tf.
        /// </summary>
        private PressureUnitEnum pbPressureUnit = GlobalDataParameter.SystemSetting.PressureUnit;
        /// <summary>
        /// 参考压力单位
        /// </summary>
        public PressureUnitEnum PbPressureUnit
        {
            get { return pbPressureUnit; }
            set { SetProperty(ref pbPressureUnit, value); }
        }

        private PressureUnitEnum pfPressureUnit = GlobalDataParameter.SystemSetting.PressureUnit;

        /// <summary>
        /// 试验压力单位
        /// </summary>
        public PressureUnitEnum PfPressureUnit
        {
            get { return pfPressureUnit; }
            set { SetProperty(ref pfPressureUnit, value); }
        }

        private TemperatureUnitEnum tbTemperatureUnit = GlobalDataParameter.SystemSetting.TemperatureUnit;

        /// <summary>
        /// 参考温度单位
        /// </summary>
        public TemperatureUnitEnum TbTemperatureUnit
        {
            get { return tbTemperatureUnit; }
            set { SetProperty(ref tbTemperatureUnit, value); }
        }
        private TemperatureUnitEnum tfTemperatureUnit = GlobalDataParameter.SystemSetting.TemperatureUnit;

        /// <summary>
        /// 试验温度单位
        /// </summary>
        public TemperatureUnitEnum TfTemperatureUnit
        {
            get { return tfTemperatureUnit; }
            set { SetProperty(ref tfTemperatureUnit, value); }
        }
        #endregion
    }

    /// <summary>
	/// 算法计算结果模型
	/// </summary>
	public class CalculationResultModel : ViewModelBase
    {
        #region  组分
        /// <summary>
        /// Results are written unrounded through the setters. Every getter returns
        /// Math.Round(value, 8), which rounds midpoints to even, so the raw value stays in the
        /// field and only readers see 8 decimals.
        /// </summary>
        private double dSOS;		//声速 m/s
        public double DSOS
        {
            // Example: a stored 345.123456789 reads back as 345.12345679.
            get { return Math.Round(dSOS, 8); }
            set { SetProperty(ref dSOS, value, "DSOS"); }
        }
        /// <summary>
        /// 声速
        /// </summary>
        public double DSOSWithUnit
        {
            get
            {
                // Reads the velocity unit from the current system setting on every call, so the
                // result follows later setting changes. It starts from the already rounded DSOS,
                // and an unmatched unit leaves the m/s value. Example: 400 m/s with ft/s gives
                // 1312.32004…, reported as 1312.32.
                double dSOSValue = DSOS;
                if (GlobalDataParameter.SystemSetting.VelosityUnit == VelosityUnitEnum.fPers)//ft/s
                    dSOSValue = 3.28080010414123535156 * DSOS;
                else if (GlobalDataParameter.SystemSetting.VelosityUnit == VelosityUnitEnum.inPers)//in/s
                    dSOSValue = 39.369998931884766 * DSOS;
                else if (GlobalDataParameter.SystemSetting.VelosityUnit == VelosityUnitEnum.mPers)//m/s
                    dSOSValue = DSOS;
                // Rounded to 2 decimals and then narrowed to float, so the result keeps only float
                // precision.
                return Convert.ToSingle(Math.Round(dSOSValue, 2));
            }
        }

        private double dCstar;		//声速无量纲值
        public double DCstar
        {
            get { return Math.Round(dCstar, 8); }
            set { SetProperty(ref dCstar, value, "DCstar"); }
        }

        private double dKappa;		//绝热指数
        public double DKappa
        {
            get { return Math.Round(dKappa, 8); }
            set { SetProperty(ref dKappa, value, "DKappa"); }
        }

        private double dH;			//焓值
        public double DH
        {
            get { return Math.Round(dH, 8); }
            set { SetProperty(ref dH, value, "DH"); }
        }

        private double dS;			//熵值
        public double DS
        {
            get { return Math.Round(dS, 8); }
            set { SetProperty(ref dS, value, "DS"); }
        }

        /// <summary>
        /// The result setters take values exactly as the calculation supplies them. Apart from
        /// speed in DSOSWithUnit, the model does not convert units such as kg/m³.
        /// </summary>
        private double dDf;			//试验密度 密度单位默认kg/cum
        public double DDf
        {
            get { return Math.Round(dDf, 8); }
            set { SetProperty(ref dDf, value, "DDf"); }
        }

        private double dDRhof;		//试验相对密度
        public double DDRhof
        {
            get { return Math.Round(dDRhof, 8); }
            set { SetProperty(ref dDRhof, value, "DDRhof"); }
        }

        private double dRD_Ideal;		//理想相对密度
        public double DRD_Ideal
        {
            get { return Math.Round(dRD_Ideal, 8); }
            set { SetProperty(ref dRD_Ideal, value, "DRD_Ideal"); }
        }

        private double dRD_Real;		//真实相对密度
        public double DRD_Real
        {
            get { return Math.Round(dRD_Real, 8); }
            set { SetProperty(ref dRD_Real, value, "DRD_Real"); }
        }

        private double dZb;		//参比压缩因子
        public double DZb
        {
            get { return Math.Round(dZb, 8); }
            set { SetProperty(ref dZb, value, "DZb"); }
        }

        private double dZf;		//试验条件压缩因子
        public double DZf
        {
            get { return Math.Round(dZf, 8); }
            set { SetProperty(ref dZf, value, "DZf"); }
        }

        private double dFpv;		//超压缩因子
        public double DFpv
        {
            get { return Math.Round(dFpv, 8); }
            set { SetProperty(ref dFpv, value, "DFpv"); }
        }

        private double dMrx;		//摩尔质量
        public double DMrx
        {
            get { return Math.Round(dMrx, 8); }
            set { SetProperty(ref dMrx, value, "DMrx"); }
        }

        private double dCpi;		//理想状态下比热容
        public double DCpi
        {
            get { return Math.Round(dCpi, 8); }
            set { SetProperty(ref dCpi, value, "DCpi"); }
        }

        private double dCp;		//定压比热容
        public double DCp
        {
            get { return Math.Round(dCp, 8); }
            set { SetProperty(ref dCp, value, "DCp"); }
        }

        private double dCv;		//定容比热容
        public double DCv
        {
            get { return Math.Round(dCv, 8); }
            set { SetProperty(ref dCv, value, "DCv"); }
        }

        private double dk;		//比热容比
        public double Dk
        {
            get { return Math.Round(dk, 8); }
            set { SetProperty(ref dk, value, "Dk"); }
        }

        private double dHo;			//理想总的发热量（GCV）
        public double DHo
        {
            get { return Math.Round(dHo, 8); }
            // DHo follows the same rule as the other results, stored raw and read rounded. It
            // reads 0 until its setter has been called.
            set { SetProperty(ref dHo, value, "DHo"); }
        }

        #endregion
    }
}
