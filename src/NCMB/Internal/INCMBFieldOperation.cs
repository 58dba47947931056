/*
 * A field change that can be encoded, merged with an earlier change, and applied.
 */
namespace NCMB.Internal {
  internal interface INCMBFieldOperation {
    object Encode();

    INCMBFieldOperation MergeWithPrevious(INCMBFieldOperation previous);

    object Apply(object oldValue, NCMBObject obj, string key);
  }
}
