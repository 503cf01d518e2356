/*
 * Empty base type that lets the different kinds of condition argument share one array.
 */
using System.Xml.Serialization;

public abstract class BaseArgument {

}
