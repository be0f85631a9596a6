/*
 * Allocates HGlobal memory holding a marshaled copy of a value, reports its byte size, and frees
 * such a block, resetting the caller's pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace Alririo.Runtime.InteropServices
{
  public static class MarshalEx
  {
    public static IntPtr IntPtrAlloc<T>(T value)
    {
      var valueSize = 0;
      return IntPtrAlloc(value, out valueSize);
    }

    public static IntPtr IntPtrAlloc<T>(T value, out int valueSize)
    {
      valueSize = Marshal.SizeOf(value);
      IntPtr result = Marshal.AllocHGlobal(valueSize);
      // False because the block is fresh and holds no earlier structure to release.
      Marshal.StructureToPtr(value, result, false);
      return result;
    }

    public static void IntPtrFree(ref IntPtr preAllocated)
    {
      // Freeing IntPtr.Zero throws. Zeroing the pointer after a free makes a second call throw
      // instead of freeing twice.
      if (IntPtr.Zero == preAllocated)
      {
        throw new NullReferenceException("preAllocated");
      }
      Marshal.FreeHGlobal(preAllocated);
      preAllocated = new IntPtr(0);
    }
  }
}
