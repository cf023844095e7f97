// Stand-in for Unity.Collections (Unity engine): NativeArray<T> over a managed array, Allocator and the job-safety attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Unity.Collections
{
    public enum Allocator { Invalid = 0, None = 1, Temp = 2, TempJob = 3, Persistent = 4 }

    public enum NativeArrayOptions { UninitializedMemory = 0, ClearMemory = 1 }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class ReadOnlyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class WriteOnlyAttribute : Attribute { }

    public struct NativeArray<T> : IDisposable, IEnumerable<T>, IEquatable<NativeArray<T>> where T : struct
    {
        private T[] _data;

        public NativeArray(int length, Allocator allocator, NativeArrayOptions options = NativeArrayOptions.ClearMemory) { _data = new T[length]; }
        public NativeArray(T[] array, Allocator allocator) { _data = (T[])array.Clone(); }
        public NativeArray(NativeArray<T> array, Allocator allocator) { _data = (T[])array.Data.Clone(); }

        private T[] Data { get { if (_data == null) throw new ObjectDisposedException("The NativeArray has been deallocated, it is not allowed to access it"); return _data; } }

        public int Length { get { return Data.Length; } }
        public bool IsCreated { get { return _data != null; } }

        public T this[int index] { get { return Data[index]; } set { Data[index] = value; } }

        public void CopyTo(NativeArray<T> array) { Array.Copy(Data, array.Data, Length); }
        public void CopyTo(T[] array) { Array.Copy(Data, array, Length); }
        public void CopyFrom(NativeArray<T> array) { Array.Copy(array.Data, Data, Length); }
        public void CopyFrom(T[] array) { Array.Copy(array, Data, Length); }
        public T[] ToArray() { return (T[])Data.Clone(); }

        // Copies of the struct share the array; disposing marks only this copy, as the engine's safety checks are absent.
        public void Dispose() { Data.Initialize(); _data = null; }

        public IEnumerator<T> GetEnumerator() { return ((IEnumerable<T>)Data).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public bool Equals(NativeArray<T> other) { return ReferenceEquals(_data, other._data); }
        public override bool Equals(object obj) { return obj is NativeArray<T> n && Equals(n); }
        public override int GetHashCode() { return _data == null ? 0 : _data.GetHashCode(); }
    }
}
