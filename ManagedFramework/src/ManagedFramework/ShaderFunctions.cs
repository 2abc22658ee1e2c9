/*
 * Helpers for native shader work: copying and then clearing a native log's messages, and ordering
 * permutations by their index.
 */
using System.Collections;
using CSharpFramework.Visitors;
using static ManagedFramework.NativeMethods;

namespace ManagedFramework
{
  public class ShaderFunctions
  {
    unsafe public static void SyncLog(LogPassThrough* pLog, System.Collections.ArrayList sOutputStrings)
    {
      // The messages sit at a fixed byte offset inside the log object. Each one is appended in
      // order, then the collection is reset so the next sync sees only new messages.
      unmanaged_VLogMessageCollection* pMessages = (unmanaged_VLogMessageCollection*)((byte*)pLog + 12);

      for (int i = 0; i < unmanaged_VLogMessageCollection_Count(pMessages); i++)
        sOutputStrings.Add(ConversionUtils.VStringToString(unmanaged_VLogMessageCollection_GetAt(pMessages,i)));

      unmanaged_VLogMessageCollection_Reset(pMessages);
    }

    unsafe public static int SortByPermutationIndex(void* a, void* b)
    {
        VVariablePermutation* v1 = (VVariablePermutation*)a;
        VVariablePermutation* v2 = (VVariablePermutation*)b;
        // Returns a negative, zero or positive value for sorting; indices 3 and 7 give -4, so a
        // sorts before b.
        return v1->iPermutationIndex - v2->iPermutationIndex;
    }
  }
}
