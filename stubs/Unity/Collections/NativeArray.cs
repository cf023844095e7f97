// Stand-in for Unity.Collections (Unity engine): NativeArray<T> over a managed array, Allocator and the job-safety attribute ReadOnly.
using System;

namespace Unity.Collections
{
    public enum Allocator { Persistent = 4 }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class ReadOnlyAttribute : Attribute { }

    public struct NativeArray<T> : IDisposable where T : struct
    {
        private T[] _data;

        public NativeArray(int length, Allocator allocator) { _data = new T[length]; }

        private T[] Data { get { if (_data == null) throw new ObjectDisposedException("NativeArray", "The array was used after Dispose."); return _data; } }

        public int Length { get { return Data.Length; } }

        public T this[int index] { get { return Data[index]; } set { Data[index] = value; } }

        public void CopyTo(NativeArray<T> array) { Array.Copy(Data, array.Data, Length); }

        // Copies of the struct share the array; disposing marks only this copy, as the engine's safety checks are absent.
        public void Dispose() { Data.Initialize(); _data = null; }
    }
}
