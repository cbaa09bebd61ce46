namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types
{
    public enum AlternativeComponentShapeSelector { VisionSystem }
    public enum ComponentPresenceCheck {  }
    public enum ComponentSensorHeightToleranceClass { ClassUndefined }
    public enum ComponentSensorHeightTriggerLevel { LevelUndefined }
    public enum CustomDataExtensionTextType { Undefined }
    public enum FeederSetupRuleType { Undefined }
    public enum FidShapeType { Rectangle }
    public enum FiducialEvaluationMode { Standard }
    public enum HeadFunctionPrinciple { Undefined }
    public enum HeadType { Undefined }
    public enum ObjectTypes {  }
    public enum ProcessMaterialSubclass { Undefined, DipFlux }
    public enum ProductionMode { Production }
    public enum ProductionScheduleConveyor { RightLane }
    public enum PropertyType { Primitive, Collection, Composite, Coupler, Reference, Aggregate, Union }
    public enum RandomFeederSetupMode { Disabled }
}
