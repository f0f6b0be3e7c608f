/*
 * Makes reflective deep copies of objects, choosing a path by runtime type. Bitmaps use their own
 * Clone, and one-dimensional arrays are copied and then have each element recloned. Any other
 * object is rebuilt by CreateInstance and filled from its writable non-indexed properties and
 * public fields, recursing into reference-typed values. Dictionary and list contents are then
 * re-added item by item through ClonarItem.
 */
using System;
using System.Collections;
using System.Reflection;

namespace Dravonix.Core.Util
{
    public static class Cloneable
    {
        public static object Clone(object src)
        {
            // src must not be null, because GetType is called on it before anything else.
            Type tp = src.GetType();
            //如果是bitmap则直接调用自身的克隆（主要是图片按原样克隆，不会出现位置偏移）
            if (tp == typeof(System.Drawing.Bitmap))
            {
                System.Drawing.Bitmap bmp = src as System.Drawing.Bitmap;
                return bmp.Clone();
            }
            //vetor: copia do vetor com os itens clonados
            if (tp.IsArray)
            {
                // Array.Clone gives a shallow copy with the same bounds; only rank-1 arrays then
                // get their elements replaced by clones, so arrays of higher rank keep shared
                // element references.
                Array vetor = (Array)((Array)src).Clone();
                if (vetor.Rank == 1)
                    for (int i = vetor.GetLowerBound(0); i <= vetor.GetUpperBound(0); i++) vetor.SetValue(ClonarItem(vetor.GetValue(i)), i);
                return vetor;
            }
            //克隆一个对等类型的对象
            Object dest = CreateInstance(tp);
            //深拷贝一份值类型，对对象类型只拷贝一份引用
            foreach (PropertyInfo pi in tp.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Indexers are skipped because GetValue with a null index list cannot read them.
                if (pi.CanWrite && pi.GetIndexParameters().Length == 0)
                {
                    // Value types, enums, strings and byte arrays are assigned directly, so a
                    // byte[] property refers to the same array in source and copy.
                    if (pi.PropertyType.IsValueType || pi.PropertyType.IsEnum || pi.PropertyType.Equals(typeof(System.String)) || pi.PropertyType == typeof(byte[]))
                        pi.SetValue(dest, pi.GetValue(src, null), null);
                    else
                    {
                        //递归赋值self
                        object o = pi.GetValue(src, null);
                        if (o == null) pi.SetValue(dest, null, null);
                        else pi.SetValue(dest, Clone(o), null);
                    }
                }
            }
            foreach (FieldInfo fi in tp.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Only public fields are copied; non-public fields keep whatever CreateInstance
                // left in them.
                if (fi.IsPublic)
                {
                    if (fi.FieldType.IsValueType || fi.FieldType.IsEnum || fi.FieldType.Equals(typeof(string))) fi.SetValue(dest, fi.GetValue(src));
                    else
                    {
                        //递归赋值self
                        object o = fi.GetValue(src);
                        if (o == null) fi.SetValue(dest, null);
                        else fi.SetValue(dest, Clone(o));
                    }
                }
            }
            //listas e dicionários: copia os itens clonados
            if (src is IDictionary)
                foreach (DictionaryEntry item in (IDictionary)src) ((IDictionary)dest).Add(item.Key, ClonarItem(item.Value));
            else if (src is IList)
                foreach (object item in (IList)src) ((IList)dest).Add(ClonarItem(item));
            return dest;
        }

        /// <summary>
        /// Nulls, boxed value types and strings are returned as the same reference, and anything
        /// else is cloned.
        /// </summary>
        private static object ClonarItem(object item)
        {
            if (item == null || item is ValueType || item is string) return item;
            return Clone(item);
        }

        /// <summary>
        /// Value types and types with a public parameterless constructor go through Activator.
        /// Otherwise the first public constructor is called, with each argument set to the
        /// parameter's default value or, failing that, to a recursively created instance of the
        /// parameter type.
        /// </summary>
        private static object CreateInstance(Type type)
        {
            object instance = null;
            //无参构造函数
            if (type.IsValueType || (type.GetConstructor(Type.EmptyTypes)) != null)
            {
                instance = Activator.CreateInstance(type);
            }
            else
            {
                //有参构造函数
                ConstructorInfo constructorInfo = type.GetConstructors()[0];
                ParameterInfo[] parameterInfo = constructorInfo.GetParameters();
                object[] args = new object[parameterInfo.Length];
                for (int i = 0; i < parameterInfo.Length; i++)
                {
                    // A parameter without a default reports DBNull.Value, so only real non-null
                    // defaults are used and everything else is built recursively.
                    if (parameterInfo[i].DefaultValue != null && parameterInfo[i].DefaultValue != DBNull.Value)
                    {
                        args[i] = parameterInfo[i].DefaultValue;
                    }
                    else
                    {
                        Type parameterType = parameterInfo[i].ParameterType;
                        args[i] = CreateInstance(parameterType);
                    }
                }
                instance = constructorInfo.Invoke(args);
            }
            return instance;
        }
    }
}
