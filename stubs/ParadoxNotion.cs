// Stand-in for ParadoxNotion's editor attributes and comparisons (part of NodeCanvas): not the framework.
// The attributes only mark the fields and classes for the editor; nothing reads them but RequiredField.
using System;

namespace ParadoxNotion.Design
{
    [AttributeUsage(AttributeTargets.Class)]
    public class CategoryAttribute : Attribute
    {
        public CategoryAttribute(string category) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class IconAttribute : Attribute
    {
        public IconAttribute(string iconName, bool fixedColor = false) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SliderFieldAttribute : Attribute
    {
        public SliderFieldAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RequiredFieldAttribute : Attribute { }
}

namespace ParadoxNotion
{
    public enum CompareMethod
    {
        EqualTo,
        GreaterThan,
        LessThan,
        GreaterOrEqualTo,
        LessOrEqualTo
    }

    public static class OperationTools
    {
        public static string GetCompareString(CompareMethod method)
        {
            switch (method)
            {
                case CompareMethod.GreaterThan: return " > ";
                case CompareMethod.LessThan: return " < ";
                case CompareMethod.GreaterOrEqualTo: return " >= ";
                case CompareMethod.LessOrEqualTo: return " <= ";
                default: return " == ";
            }
        }

        /// <summary>Compares a with b; EqualTo holds when they differ by no more than the threshold.</summary>
        public static bool Compare(float a, float b, CompareMethod method, float threshold)
        {
            switch (method)
            {
                case CompareMethod.GreaterThan: return a > b;
                case CompareMethod.LessThan: return a < b;
                case CompareMethod.GreaterOrEqualTo: return a >= b;
                case CompareMethod.LessOrEqualTo: return a <= b;
                default: return Math.Abs(a - b) <= threshold;
            }
        }
    }
}
