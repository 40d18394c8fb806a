using System;
using System.Linq.Expressions;

public static class Helper
{
    /// <summary>The name of the field or property the expression reads: () => pc gives "pc".</summary>
    public static string GetMemberName<T>(Expression<Func<T>> memberExpression)
    {
        return ((MemberExpression)memberExpression.Body).Member.Name;
    }
}
