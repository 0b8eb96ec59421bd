using System;

namespace alleBex
{
    /// <summary>
    /// A value-type wrapper around a single ParameterType. It holds nothing else, so the implicit
    /// conversions in both directions lose nothing, and equality, hashing and text all come from
    /// the wrapped value. Because the struct is readonly, no member can change the field after
    /// construction. That lets the shared static values be handed out freely, and lets the compiler
    /// call members on readonly fields without taking defensive copies.
    /// </summary>
    readonly struct ParameterSpec
    {
        /// <summary>
        /// This is the only state. Adding another field would mean revisiting Equals, GetHashCode,
        /// ToString and both conversions, since each of them assumes this field alone defines the
        /// value.
        /// </summary>
        readonly Autodesk.Revit.DB.ParameterType parameterType;
        /// <summary>
        /// The argument is not checked. Any ParameterType is stored as given, including a value
        /// cast from an integer that names no member. default(ParameterSpec) never runs this
        /// constructor and wraps default(ParameterType).
        /// </summary>
        public ParameterSpec(Autodesk.Revit.DB.ParameterType parameterType)
        {
            this.parameterType = parameterType;
        }
        /// <summary>
        /// Static field initializers run in textual order the first time the type is touched, so
        /// all 133 wrappers are built together before any property below can return one. Each
        /// initializer depends only on an enum member and never on another field, so reordering or
        /// inserting lines here has no initialization-order effects. Since ParameterSpec is a
        /// struct, each property read hands out a copy of the stored value. Those copies compare
        /// equal to it and to any other spec for the same type, so callers should compare with ==
        /// or Equals, and nothing depends on two reads sharing storage.
        /// </summary>
        static readonly ParameterSpec accelerationValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.Acceleration);
        static readonly ParameterSpec angleValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.Angle);
        static readonly ParameterSpec areaValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.Area);
        static readonly ParameterSpec areaForceValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.AreaForce);
        static readonly ParameterSpec areaForcePerLengthValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.AreaForcePerLength);
        static readonly ParameterSpec barDiameterValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.BarDiameter);
        static readonly ParameterSpec colorTemperatureValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ColorTemperature);
        static readonly ParameterSpec crackWidthValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.CrackWidth);
        static readonly ParameterSpec currencyValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.Currency);
        static readonly ParameterSpec displacementDeflectionValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.DisplacementDeflection);
        static readonly ParameterSpec electricalApparentPowerValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ElectricalApparentPower);
        static readonly ParameterSpec electricalCableTraySizeValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ElectricalCableTraySize);
        static readonly ParameterSpec electricalConduitSizeValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ElectricalConduitSize);
        static readonly ParameterSpec electricalCurrentValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ElectricalCurrent);
        static readonly ParameterSpec electricalDemandFactorValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ElectricalDemandFactor);
        static readonly ParameterSpec electricalEfficacyValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ElectricalEfficacy);
        static readonly ParameterSpec electricalFrequencyValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ElectricalFrequency);
        static readonly ParameterSpec electricalIlluminanceValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ElectricalIlluminance);
        static readonly ParameterSpec electricalLuminanceValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ElectricalLuminance);
        static readonly ParameterSpec electricalLuminousFluxValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ElectricalLuminousFlux);
        static readonly ParameterSpec electricalLuminousIntensityValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ElectricalLuminousIntensity);
        static readonly ParameterSpec electricalPotentialValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ElectricalPotential);
        static readonly ParameterSpec electricalPowerValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ElectricalPower);
        static readonly ParameterSpec electricalPowerDensityValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ElectricalPowerDensity);
        static readonly ParameterSpec electricalResistivityValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ElectricalResistivity);
        static readonly ParameterSpec electricalTemperatureValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ElectricalTemperature);
        static readonly ParameterSpec electricalTemperatureDifferenceValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ElectricalTemperatureDifference);
        static readonly ParameterSpec electricalWattageValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ElectricalWattage);
        static readonly ParameterSpec energyValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.Energy);
        static readonly ParameterSpec forceValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.Force);
        static readonly ParameterSpec forceLengthPerAngleValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ForceLengthPerAngle);
        static readonly ParameterSpec forcePerLengthValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ForcePerLength);
        static readonly ParameterSpec hvacAirflowValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACAirflow);
        static readonly ParameterSpec hvacAirflowDensityValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACAirflowDensity);
        static readonly ParameterSpec hvacAirflowDividedByCoolingLoadValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACAirflowDividedByCoolingLoad);
        static readonly ParameterSpec hvacAirflowDividedByVolumeValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACAirflowDividedByVolume);
        static readonly ParameterSpec hvacAreaDividedByCoolingLoadValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACAreaDividedByCoolingLoad);
        static readonly ParameterSpec hvacAreaDividedByHeatingLoadValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACAreaDividedByHeatingLoad);
        static readonly ParameterSpec hvacCoefficientOfHeatTransferValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACCoefficientOfHeatTransfer);
        static readonly ParameterSpec hvacCoolingLoadValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACCoolingLoad);
        static readonly ParameterSpec hvacCoolingLoadDividedByAreaValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACCoolingLoadDividedByArea);
        static readonly ParameterSpec hvacCoolingLoadDividedByVolumeValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACCoolingLoadDividedByVolume);
        static readonly ParameterSpec hvacCrossSectionValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACCrossSection);
        static readonly ParameterSpec hvacDensityValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACDensity);
        static readonly ParameterSpec hvacDuctInsulationThicknessValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACDuctInsulationThickness);
        static readonly ParameterSpec hvacDuctLiningThicknessValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACDuctLiningThickness);
        static readonly ParameterSpec hvacDuctSizeValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACDuctSize);
        static readonly ParameterSpec hvacEnergyValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACEnergy);
        static readonly ParameterSpec hvacFactorValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACFactor);
        static readonly ParameterSpec hvacFrictionValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACFriction);
        static readonly ParameterSpec hvacHeatGainValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACHeatGain);
        static readonly ParameterSpec hvacHeatingLoadValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACHeatingLoad);
        static readonly ParameterSpec hvacHeatingLoadDividedByAreaValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACHeatingLoadDividedByArea);
        static readonly ParameterSpec hvacHeatingLoadDividedByVolumeValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACHeatingLoadDividedByVolume);
        static readonly ParameterSpec hvacPermeabilityValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACPermeability);
        static readonly ParameterSpec hvacPowerValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACPower);
        static readonly ParameterSpec hvacPowerDensityValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACPowerDensity);
        static readonly ParameterSpec hvacPressureValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACPressure);
        static readonly ParameterSpec hvacRoughnessValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACRoughness);
        static readonly ParameterSpec hvacSlopeValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACSlope);
        static readonly ParameterSpec hvacSpecificHeatValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACSpecificHeat);
        static readonly ParameterSpec hvacSpecificHeatOfVaporizationValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACSpecificHeatOfVaporization);
        static readonly ParameterSpec hvacTemperatureValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACTemperature);
        static readonly ParameterSpec hvacTemperatureDifferenceValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACTemperatureDifference);
        static readonly ParameterSpec hvacThermalConductivityValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACThermalConductivity);
        static readonly ParameterSpec hvacThermalMassValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACThermalMass);
        static readonly ParameterSpec hvacThermalResistanceValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACThermalResistance);
        static readonly ParameterSpec hvacVelocityValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACVelocity);
        static readonly ParameterSpec hvacViscosityValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.HVACViscosity);
        /// <summary>
        /// Not every wrapped member is a measured quantity. Image, Material, MultilineText, Text,
        /// URL and YesNo are wrapped exactly like the measured kinds, and nothing in this type
        /// treats them differently.
        /// </summary>
        static readonly ParameterSpec imageValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.Image);
        static readonly ParameterSpec integerValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.Integer);
        static readonly ParameterSpec lengthValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.Length);
        static readonly ParameterSpec linearForceValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.LinearForce);
        static readonly ParameterSpec linearForceLengthPerAngleValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.LinearForceLengthPerAngle);
        static readonly ParameterSpec linearForcePerLengthValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.LinearForcePerLength);
        static readonly ParameterSpec linearMomentValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.LinearMoment);
        static readonly ParameterSpec loadClassificationValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.LoadClassification);
        static readonly ParameterSpec massValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.Mass);
        static readonly ParameterSpec massDensityValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.MassDensity);
        static readonly ParameterSpec massPerUnitAreaValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.MassPerUnitArea);
        static readonly ParameterSpec massPerUnitLengthValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.MassPerUnitLength);
        static readonly ParameterSpec materialValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.Material);
        static readonly ParameterSpec momentValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.Moment);
        static readonly ParameterSpec momentOfInertiaValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.MomentOfInertia);
        static readonly ParameterSpec multilineTextValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.MultilineText);
        static readonly ParameterSpec numberValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.Number);
        static readonly ParameterSpec numberOfPolesValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.NumberOfPoles);
        static readonly ParameterSpec periodValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.Period);
        static readonly ParameterSpec pipeDimensionValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.PipeDimension);
        static readonly ParameterSpec pipeInsulationThicknessValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.PipeInsulationThickness);
        static readonly ParameterSpec pipeMassValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.PipeMass);
        static readonly ParameterSpec pipeMassPerUnitLengthValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.PipeMassPerUnitLength);
        static readonly ParameterSpec pipeSizeValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.PipeSize);
        static readonly ParameterSpec pipingDensityValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.PipingDensity);
        static readonly ParameterSpec pipingFlowValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.PipingFlow);
        static readonly ParameterSpec pipingFrictionValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.PipingFriction);
        static readonly ParameterSpec pipingPressureValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.PipingPressure);
        static readonly ParameterSpec pipingRoughnessValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.PipingRoughness);
        static readonly ParameterSpec pipingSlopeValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.PipingSlope);
        static readonly ParameterSpec pipingTemperatureValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.PipingTemperature);
        static readonly ParameterSpec pipingTemperatureDifferenceValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.PipingTemperatureDifference);
        static readonly ParameterSpec pipingVelocityValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.PipingVelocity);
        static readonly ParameterSpec pipingViscosityValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.PipingViscosity);
        static readonly ParameterSpec pipingVolumeValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.PipingVolume);
        static readonly ParameterSpec pulsationValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.Pulsation);
        static readonly ParameterSpec reinforcementAreaValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ReinforcementArea);
        static readonly ParameterSpec reinforcementAreaPerUnitLengthValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ReinforcementAreaPerUnitLength);
        static readonly ParameterSpec reinforcementCoverValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ReinforcementCover);
        static readonly ParameterSpec reinforcementLengthValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ReinforcementLength);
        static readonly ParameterSpec reinforcementSpacingValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ReinforcementSpacing);
        static readonly ParameterSpec reinforcementVolumeValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ReinforcementVolume);
        static readonly ParameterSpec rotationValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.Rotation);
        static readonly ParameterSpec sectionAreaValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.SectionArea);
        static readonly ParameterSpec sectionDimensionValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.SectionDimension);
        static readonly ParameterSpec sectionModulusValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.SectionModulus);
        static readonly ParameterSpec sectionPropertyValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.SectionProperty);
        static readonly ParameterSpec slopeValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.Slope);
        static readonly ParameterSpec speedValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.Speed);
        static readonly ParameterSpec stressValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.Stress);
        static readonly ParameterSpec structuralFrequencyValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.StructuralFrequency);
        static readonly ParameterSpec structuralVelocityValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.StructuralVelocity);
        static readonly ParameterSpec surfaceAreaValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.SurfaceArea);
        static readonly ParameterSpec textValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.Text);
        static readonly ParameterSpec thermalExpansionValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.ThermalExpansion);
        static readonly ParameterSpec timeIntervalValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.TimeInterval);
        /// <summary>
        /// The property that exposes this field is named Url, but the wrapped enum member is
        /// spelled URL. ToString, and anything that matches by enum name, sees "URL" and not "Url".
        /// </summary>
        static readonly ParameterSpec urlValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.URL);
        static readonly ParameterSpec unitWeightValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.UnitWeight);
        static readonly ParameterSpec volumeValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.Volume);
        static readonly ParameterSpec warpingConstantValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.WarpingConstant);
        static readonly ParameterSpec weightValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.Weight);
        static readonly ParameterSpec weightPerUnitLengthValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.WeightPerUnitLength);
        static readonly ParameterSpec wireSizeValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.WireSize);
        /// <summary>
        /// Adding a kind takes two steps: a field here that wraps the enum member, and a property
        /// below that returns it. Equals, GetHashCode, ToString and the conversions need no change,
        /// since they work from the wrapped value for any member.
        /// </summary>
        static readonly ParameterSpec yesNoValue = new ParameterSpec(Autodesk.Revit.DB.ParameterType.YesNo);
        /// <summary>
        /// This gives the same value as the implicit conversion to ParameterType. Either can be
        /// used at a call site; they cannot disagree.
        /// </summary>
        public Autodesk.Revit.DB.ParameterType RevitParameterType => parameterType;
        /// <summary>
        /// This lets a raw ParameterType be passed wherever a ParameterSpec is expected. It builds
        /// a new wrapper rather than fetching one of the shared values, and the result still equals
        /// the shared one. For example, (ParameterSpec)ParameterType.Force == ParameterSpec.Force
        /// is true.
        /// </summary>
        public static implicit operator ParameterSpec(Autodesk.Revit.DB.ParameterType parameterType) => new ParameterSpec(parameterType);
        /// <summary>
        /// This lets a ParameterSpec be passed straight to Revit API members that take a
        /// ParameterType. Together with the conversion above, a round trip is lossless:
        /// ParameterType.Angle converted to a spec and back is ParameterType.Angle again.
        /// </summary>
        public static implicit operator Autodesk.Revit.DB.ParameterType(ParameterSpec spec) => spec.parameterType;
        /// <summary>
        /// Provides access to single instance of <see cref="Acceleration"/> parameter type.
        /// </summary>
        public static ParameterSpec Acceleration => accelerationValue;
        /// <summary>
        /// Provides access to single instance of <see cref="Angle"/> parameter type.
        /// </summary>
        public static ParameterSpec Angle => angleValue;
        /// <summary>
        /// Provides access to single instance of <see cref="Area"/> parameter type.
        /// </summary>
        public static ParameterSpec Area => areaValue;
        /// <summary>
        /// Provides access to single instance of <see cref="AreaForce"/> parameter type.
        /// </summary>
        public static ParameterSpec AreaForce => areaForceValue;
        /// <summary>
        /// Provides access to single instance of <see cref="AreaForcePerLength"/> parameter type.
        /// </summary>
        public static ParameterSpec AreaForcePerLength => areaForcePerLengthValue;
        /// <summary>
        /// Provides access to single instance of <see cref="BarDiameter"/> parameter type.
        /// </summary>
        public static ParameterSpec BarDiameter => barDiameterValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ColorTemperature"/> parameter type.
        /// </summary>
        public static ParameterSpec ColorTemperature => colorTemperatureValue;
        /// <summary>
        /// Provides access to single instance of <see cref="CrackWidth"/> parameter type.
        /// </summary>
        public static ParameterSpec CrackWidth => crackWidthValue;
        /// <summary>
        /// Provides access to single instance of <see cref="Currency"/> parameter type.
        /// </summary>
        public static ParameterSpec Currency => currencyValue;
        /// <summary>
        /// Provides access to single instance of <see cref="DisplacementDeflection"/> parameter type.
        /// </summary>
        public static ParameterSpec DisplacementDeflection => displacementDeflectionValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ElectricalApparentPower"/> parameter type.
        /// </summary>
        public static ParameterSpec ElectricalApparentPower => electricalApparentPowerValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ElectricalCableTraySize"/> parameter type.
        /// </summary>
        public static ParameterSpec ElectricalCableTraySize => electricalCableTraySizeValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ElectricalConduitSize"/> parameter type.
        /// </summary>
        public static ParameterSpec ElectricalConduitSize => electricalConduitSizeValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ElectricalCurrent"/> parameter type.
        /// </summary>
        public static ParameterSpec ElectricalCurrent => electricalCurrentValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ElectricalDemandFactor"/> parameter type.
        /// </summary>
        public static ParameterSpec ElectricalDemandFactor => electricalDemandFactorValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ElectricalEfficacy"/> parameter type.
        /// </summary>
        public static ParameterSpec ElectricalEfficacy => electricalEfficacyValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ElectricalFrequency"/> parameter type.
        /// </summary>
        public static ParameterSpec ElectricalFrequency => electricalFrequencyValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ElectricalIlluminance"/> parameter type.
        /// </summary>
        public static ParameterSpec ElectricalIlluminance => electricalIlluminanceValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ElectricalLuminance"/> parameter type.
        /// </summary>
        public static ParameterSpec ElectricalLuminance => electricalLuminanceValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ElectricalLuminousFlux"/> parameter type.
        /// </summary>
        public static ParameterSpec ElectricalLuminousFlux => electricalLuminousFluxValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ElectricalLuminousIntensity"/> parameter type.
        /// </summary>
        public static ParameterSpec ElectricalLuminousIntensity => electricalLuminousIntensityValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ElectricalPotential"/> parameter type.
        /// </summary>
        public static ParameterSpec ElectricalPotential => electricalPotentialValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ElectricalPower"/> parameter type.
        /// </summary>
        public static ParameterSpec ElectricalPower => electricalPowerValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ElectricalPowerDensity"/> parameter type.
        /// </summary>
        public static ParameterSpec ElectricalPowerDensity => electricalPowerDensityValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ElectricalResistivity"/> parameter type.
        /// </summary>
        public static ParameterSpec ElectricalResistivity => electricalResistivityValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ElectricalTemperature"/> parameter type.
        /// </summary>
        public static ParameterSpec ElectricalTemperature => electricalTemperatureValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ElectricalTemperatureDifference"/> parameter type.
        /// </summary>
        public static ParameterSpec ElectricalTemperatureDifference => electricalTemperatureDifferenceValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ElectricalWattage"/> parameter type.
        /// </summary>
        public static ParameterSpec ElectricalWattage => electricalWattageValue;
        /// <summary>
        /// Provides access to single instance of <see cref="Energy"/> parameter type.
        /// </summary>
        public static ParameterSpec Energy => energyValue;
        /// <summary>
        /// Provides access to single instance of <see cref="Force"/> parameter type.
        /// </summary>
        public static ParameterSpec Force => forceValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ForceLengthPerAngle"/> parameter type.
        /// </summary>
        public static ParameterSpec ForceLengthPerAngle => forceLengthPerAngleValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ForcePerLength"/> parameter type.
        /// </summary>
        public static ParameterSpec ForcePerLength => forcePerLengthValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACAirflow"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACAirflow => hvacAirflowValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACAirflowDensity"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACAirflowDensity => hvacAirflowDensityValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACAirflowDividedByCoolingLoad"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACAirflowDividedByCoolingLoad => hvacAirflowDividedByCoolingLoadValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACAirflowDividedByVolume"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACAirflowDividedByVolume => hvacAirflowDividedByVolumeValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACAreaDividedByCoolingLoad"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACAreaDividedByCoolingLoad => hvacAreaDividedByCoolingLoadValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACAreaDividedByHeatingLoad"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACAreaDividedByHeatingLoad => hvacAreaDividedByHeatingLoadValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACCoefficientOfHeatTransfer"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACCoefficientOfHeatTransfer => hvacCoefficientOfHeatTransferValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACCoolingLoad"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACCoolingLoad => hvacCoolingLoadValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACCoolingLoadDividedByArea"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACCoolingLoadDividedByArea => hvacCoolingLoadDividedByAreaValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACCoolingLoadDividedByVolume"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACCoolingLoadDividedByVolume => hvacCoolingLoadDividedByVolumeValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACCrossSection"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACCrossSection => hvacCrossSectionValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACDensity"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACDensity => hvacDensityValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACDuctInsulationThickness"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACDuctInsulationThickness => hvacDuctInsulationThicknessValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACDuctLiningThickness"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACDuctLiningThickness => hvacDuctLiningThicknessValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACDuctSize"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACDuctSize => hvacDuctSizeValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACEnergy"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACEnergy => hvacEnergyValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACFactor"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACFactor => hvacFactorValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACFriction"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACFriction => hvacFrictionValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACHeatGain"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACHeatGain => hvacHeatGainValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACHeatingLoad"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACHeatingLoad => hvacHeatingLoadValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACHeatingLoadDividedByArea"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACHeatingLoadDividedByArea => hvacHeatingLoadDividedByAreaValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACHeatingLoadDividedByVolume"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACHeatingLoadDividedByVolume => hvacHeatingLoadDividedByVolumeValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACPermeability"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACPermeability => hvacPermeabilityValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACPower"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACPower => hvacPowerValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACPowerDensity"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACPowerDensity => hvacPowerDensityValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACPressure"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACPressure => hvacPressureValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACRoughness"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACRoughness => hvacRoughnessValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACSlope"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACSlope => hvacSlopeValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACSpecificHeat"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACSpecificHeat => hvacSpecificHeatValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACSpecificHeatOfVaporization"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACSpecificHeatOfVaporization => hvacSpecificHeatOfVaporizationValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACTemperature"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACTemperature => hvacTemperatureValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACTemperatureDifference"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACTemperatureDifference => hvacTemperatureDifferenceValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACThermalConductivity"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACThermalConductivity => hvacThermalConductivityValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACThermalMass"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACThermalMass => hvacThermalMassValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACThermalResistance"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACThermalResistance => hvacThermalResistanceValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACVelocity"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACVelocity => hvacVelocityValue;
        /// <summary>
        /// Provides access to single instance of <see cref="HVACViscosity"/> parameter type.
        /// </summary>
        public static ParameterSpec HVACViscosity => hvacViscosityValue;
        /// <summary>
        /// Provides access to single instance of <see cref="Image"/> parameter type.
        /// </summary>
        public static ParameterSpec Image => imageValue;
        /// <summary>
        /// Provides access to single instance of <see cref="Integer"/> parameter type.
        /// </summary>
        public static ParameterSpec Integer => integerValue;
        /// <summary>
        /// Provides access to single instance of <see cref="Length"/> parameter type.
        /// </summary>
        public static ParameterSpec Length => lengthValue;
        /// <summary>
        /// Provides access to single instance of <see cref="LinearForce"/> parameter type.
        /// </summary>
        public static ParameterSpec LinearForce => linearForceValue;
        /// <summary>
        /// Provides access to single instance of <see cref="LinearForceLengthPerAngle"/> parameter type.
        /// </summary>
        public static ParameterSpec LinearForceLengthPerAngle => linearForceLengthPerAngleValue;
        /// <summary>
        /// Provides access to single instance of <see cref="LinearForcePerLength"/> parameter type.
        /// </summary>
        public static ParameterSpec LinearForcePerLength => linearForcePerLengthValue;
        /// <summary>
        /// Provides access to single instance of <see cref="LinearMoment"/> parameter type.
        /// </summary>
        public static ParameterSpec LinearMoment => linearMomentValue;
        /// <summary>
        /// Provides access to single instance of <see cref="LoadClassification"/> parameter type.
        /// </summary>
        public static ParameterSpec LoadClassification => loadClassificationValue;
        /// <summary>
        /// Provides access to single instance of <see cref="Mass"/> parameter type.
        /// </summary>
        public static ParameterSpec Mass => massValue;
        /// <summary>
        /// Provides access to single instance of <see cref="MassDensity"/> parameter type.
        /// </summary>
        public static ParameterSpec MassDensity => massDensityValue;
        /// <summary>
        /// Provides access to single instance of <see cref="MassPerUnitArea"/> parameter type.
        /// </summary>
        public static ParameterSpec MassPerUnitArea => massPerUnitAreaValue;
        /// <summary>
        /// Provides access to single instance of <see cref="MassPerUnitLength"/> parameter type.
        /// </summary>
        public static ParameterSpec MassPerUnitLength => massPerUnitLengthValue;
        /// <summary>
        /// Provides access to single instance of <see cref="Material"/> parameter type.
        /// </summary>
        public static ParameterSpec Material => materialValue;
        /// <summary>
        /// Provides access to single instance of <see cref="Moment"/> parameter type.
        /// </summary>
        public static ParameterSpec Moment => momentValue;
        /// <summary>
        /// Provides access to single instance of <see cref="MomentOfInertia"/> parameter type.
        /// </summary>
        public static ParameterSpec MomentOfInertia => momentOfInertiaValue;
        /// <summary>
        /// Provides access to single instance of <see cref="MultilineText"/> parameter type.
        /// </summary>
        public static ParameterSpec MultilineText => multilineTextValue;
        /// <summary>
        /// Provides access to single instance of <see cref="Number"/> parameter type.
        /// </summary>
        public static ParameterSpec Number => numberValue;
        /// <summary>
        /// Provides access to single instance of <see cref="NumberOfPoles"/> parameter type.
        /// </summary>
        public static ParameterSpec NumberOfPoles => numberOfPolesValue;
        /// <summary>
        /// Provides access to single instance of <see cref="Period"/> parameter type.
        /// </summary>
        public static ParameterSpec Period => periodValue;
        /// <summary>
        /// Provides access to single instance of <see cref="PipeDimension"/> parameter type.
        /// </summary>
        public static ParameterSpec PipeDimension => pipeDimensionValue;
        /// <summary>
        /// Provides access to single instance of <see cref="PipeInsulationThickness"/> parameter type.
        /// </summary>
        public static ParameterSpec PipeInsulationThickness => pipeInsulationThicknessValue;
        /// <summary>
        /// Provides access to single instance of <see cref="PipeMass"/> parameter type.
        /// </summary>
        public static ParameterSpec PipeMass => pipeMassValue;
        /// <summary>
        /// Provides access to single instance of <see cref="PipeMassPerUnitLength"/> parameter type.
        /// </summary>
        public static ParameterSpec PipeMassPerUnitLength => pipeMassPerUnitLengthValue;
        /// <summary>
        /// Provides access to single instance of <see cref="PipeSize"/> parameter type.
        /// </summary>
        public static ParameterSpec PipeSize => pipeSizeValue;
        /// <summary>
        /// Provides access to single instance of <see cref="PipingDensity"/> parameter type.
        /// </summary>
        public static ParameterSpec PipingDensity => pipingDensityValue;
        /// <summary>
        /// Provides access to single instance of <see cref="PipingFlow"/> parameter type.
        /// </summary>
        public static ParameterSpec PipingFlow => pipingFlowValue;
        /// <summary>
        /// Provides access to single instance of <see cref="PipingFriction"/> parameter type.
        /// </summary>
        public static ParameterSpec PipingFriction => pipingFrictionValue;
        /// <summary>
        /// Provides access to single instance of <see cref="PipingPressure"/> parameter type.
        /// </summary>
        public static ParameterSpec PipingPressure => pipingPressureValue;
        /// <summary>
        /// Provides access to single instance of <see cref="PipingRoughness"/> parameter type.
        /// </summary>
        public static ParameterSpec PipingRoughness => pipingRoughnessValue;
        /// <summary>
        /// Provides access to single instance of <see cref="PipingSlope"/> parameter type.
        /// </summary>
        public static ParameterSpec PipingSlope => pipingSlopeValue;
        /// <summary>
        /// Provides access to single instance of <see cref="PipingTemperature"/> parameter type.
        /// </summary>
        public static ParameterSpec PipingTemperature => pipingTemperatureValue;
        /// <summary>
        /// Provides access to single instance of <see cref="PipingTemperatureDifference"/> parameter type.
        /// </summary>
        public static ParameterSpec PipingTemperatureDifference => pipingTemperatureDifferenceValue;
        /// <summary>
        /// Provides access to single instance of <see cref="PipingVelocity"/> parameter type.
        /// </summary>
        public static ParameterSpec PipingVelocity => pipingVelocityValue;
        /// <summary>
        /// Provides access to single instance of <see cref="PipingViscosity"/> parameter type.
        /// </summary>
        public static ParameterSpec PipingViscosity => pipingViscosityValue;
        /// <summary>
        /// Provides access to single instance of <see cref="PipingVolume"/> parameter type.
        /// </summary>
        public static ParameterSpec PipingVolume => pipingVolumeValue;
        /// <summary>
        /// Provides access to single instance of <see cref="Pulsation"/> parameter type.
        /// </summary>
        public static ParameterSpec Pulsation => pulsationValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ReinforcementArea"/> parameter type.
        /// </summary>
        public static ParameterSpec ReinforcementArea => reinforcementAreaValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ReinforcementAreaPerUnitLength"/> parameter type.
        /// </summary>
        public static ParameterSpec ReinforcementAreaPerUnitLength => reinforcementAreaPerUnitLengthValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ReinforcementCover"/> parameter type.
        /// </summary>
        public static ParameterSpec ReinforcementCover => reinforcementCoverValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ReinforcementLength"/> parameter type.
        /// </summary>
        public static ParameterSpec ReinforcementLength => reinforcementLengthValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ReinforcementSpacing"/> parameter type.
        /// </summary>
        public static ParameterSpec ReinforcementSpacing => reinforcementSpacingValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ReinforcementVolume"/> parameter type.
        /// </summary>
        public static ParameterSpec ReinforcementVolume => reinforcementVolumeValue;
        /// <summary>
        /// Provides access to single instance of <see cref="Rotation"/> parameter type.
        /// </summary>
        public static ParameterSpec Rotation => rotationValue;
        /// <summary>
        /// Provides access to single instance of <see cref="SectionArea"/> parameter type.
        /// </summary>
        public static ParameterSpec SectionArea => sectionAreaValue;
        /// <summary>
        /// Provides access to single instance of <see cref="SectionDimension"/> parameter type.
        /// </summary>
        public static ParameterSpec SectionDimension => sectionDimensionValue;
        /// <summary>
        /// Provides access to single instance of <see cref="SectionModulus"/> parameter type.
        /// </summary>
        public static ParameterSpec SectionModulus => sectionModulusValue;
        /// <summary>
        /// Provides access to single instance of <see cref="SectionProperty"/> parameter type.
        /// </summary>
        public static ParameterSpec SectionProperty => sectionPropertyValue;
        /// <summary>
        /// Provides access to single instance of <see cref="Slope"/> parameter type.
        /// </summary>
        public static ParameterSpec Slope => slopeValue;
        /// <summary>
        /// Provides access to single instance of <see cref="Speed"/> parameter type.
        /// </summary>
        public static ParameterSpec Speed => speedValue;
        /// <summary>
        /// Provides access to single instance of <see cref="Stress"/> parameter type.
        /// </summary>
        public static ParameterSpec Stress => stressValue;
        /// <summary>
        /// Provides access to single instance of <see cref="StructuralFrequency"/> parameter type.
        /// </summary>
        public static ParameterSpec StructuralFrequency => structuralFrequencyValue;
        /// <summary>
        /// Provides access to single instance of <see cref="StructuralVelocity"/> parameter type.
        /// </summary>
        public static ParameterSpec StructuralVelocity => structuralVelocityValue;
        /// <summary>
        /// Provides access to single instance of <see cref="SurfaceArea"/> parameter type.
        /// </summary>
        public static ParameterSpec SurfaceArea => surfaceAreaValue;
        /// <summary>
        /// Provides access to single instance of <see cref="Text"/> parameter type.
        /// </summary>
        public static ParameterSpec Text => textValue;
        /// <summary>
        /// Provides access to single instance of <see cref="ThermalExpansion"/> parameter type.
        /// </summary>
        public static ParameterSpec ThermalExpansion => thermalExpansionValue;
        /// <summary>
        /// Provides access to single instance of <see cref="TimeInterval"/> parameter type.
        /// </summary>
        public static ParameterSpec TimeInterval => timeIntervalValue;
        /// <summary>
        /// Provides access to single instance of <see cref="Url"/> parameter type.
        /// </summary>
        public static ParameterSpec Url => urlValue;
        /// <summary>
        /// Provides access to single instance of <see cref="UnitWeight"/> parameter type.
        /// </summary>
        public static ParameterSpec UnitWeight => unitWeightValue;
        /// <summary>
        /// Provides access to single instance of <see cref="Volume"/> parameter type.
        /// </summary>
        public static ParameterSpec Volume => volumeValue;
        /// <summary>
        /// Provides access to single instance of <see cref="WarpingConstant"/> parameter type.
        /// </summary>
        public static ParameterSpec WarpingConstant => warpingConstantValue;
        /// <summary>
        /// Provides access to single instance of <see cref="Weight"/> parameter type.
        /// </summary>
        public static ParameterSpec Weight => weightValue;
        /// <summary>
        /// Provides access to single instance of <see cref="WeightPerUnitLength"/> parameter type.
        /// </summary>
        public static ParameterSpec WeightPerUnitLength => weightPerUnitLengthValue;
        /// <summary>
        /// Provides access to single instance of <see cref="WireSize"/> parameter type.
        /// </summary>
        public static ParameterSpec WireSize => wireSizeValue;
        /// <summary>
        /// Provides access to single instance of <see cref="YesNo"/> parameter type.
        /// </summary>
        public static ParameterSpec YesNo => yesNoValue;
        /// <summary>
        /// This returns the wrapped enum's member name. ParameterSpec.Length.ToString() gives
        /// "Length", and ParameterSpec.Url gives "URL", following the enum's spelling rather than
        /// the property's. A value cast from an integer that names no defined member prints as its
        /// number instead.
        /// </summary>
        public override string ToString() {
            return parameterType.ToString();
        }
        /// <summary>
        /// Equality depends only on the wrapped ParameterType. Two values built separately compare
        /// equal, for example the shared Length and a fresh new
        /// ParameterSpec(ParameterType.Length). A boxed raw ParameterType is accepted too, so
        /// ParameterSpec.Length.Equals((object)ParameterType.Length) is true. Null and objects of
        /// any other type give false.
        /// </summary>
        public override bool Equals(object obj) {
            // The raw enum is checked first, so a spec can be compared against a boxed
            // ParameterType without converting it. A raw value that differs falls through to the
            // check below and ends at false.
            if (obj is Autodesk.Revit.DB.ParameterType) 
                if ((Autodesk.Revit.DB.ParameterType)obj == parameterType) 
                    return true;
            // A ParameterSpec argument always arrives boxed here, including when it comes from the
            // == and != operators. This branch therefore carries every spec-to-spec comparison.
            if (obj is ParameterSpec)
                if (((ParameterSpec)obj).RevitParameterType == parameterType) 
                    return true;
            // Reached for null, for objects of other types, and for a ParameterType or
            // ParameterSpec that wraps a different member.
            return false;
        }
        /// <summary>
        /// This must stay the wrapped enum's own hash. Equals treats a spec and the raw
        /// ParameterType it wraps as equal, so both have to hash alike, and here
        /// ParameterSpec.Length and ParameterType.Length give the same value. The hash must be
        /// built only from what Equals compares. If either one changes alone, equal values can land
        /// in different buckets of a hashed collection and lookups miss them.
        /// </summary>
        public override int GetHashCode() {
            return parameterType.GetHashCode();
        }
        /// <summary>
        /// A raw ParameterType converts implicitly to ParameterSpec, so writing spec ==
        /// ParameterType.Length also resolves to this operator, with the raw value wrapped first. A
        /// spec and a raw value therefore compare the same way as two specs.
        /// </summary>
        public static bool operator ==(ParameterSpec left, ParameterSpec right) {
            // right is boxed and handed to Equals(object), where it takes the ParameterSpec
            // branch. The operator therefore always agrees with Equals, including for values
            // created through the implicit conversion.
            return left.Equals(right);
        }
        public static bool operator !=(ParameterSpec left, ParameterSpec right) {
            // This is kept as the exact negation of Equals, so for any pair exactly one of == and
            // != is true. C# requires the two operators to be declared together, and Equals and
            // GetHashCode to be overridden alongside them.
            return left.Equals(right) == false;
        }
    }
}
