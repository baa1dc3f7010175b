/*
 * A versioned data component that adds no fields of its own.
 */
namespace phoenix
{
  using solnerex.core.data.composition;

  public class StrengthRemainingData : VersionedDataComponent { }

}
