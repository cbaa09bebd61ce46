namespace Cyretix.As.Oib.SiplacePro.Types
{
    public enum ObjectStereotype { StaticObject, Object, String, Int, ServerObject, Double, Bool, Enum, Identity, ReferenceNonServerObject, Char }
}
