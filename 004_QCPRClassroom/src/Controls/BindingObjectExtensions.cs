using System.Reflection;
using Xamarin.Forms;

namespace QCPRClassroom.Controls
{
    public static class BindingObjectExtensions
    {
        /// <summary>
        /// Returns null when the property has no binding or the internal member is not found,
        /// instead of throwing.
        /// </summary>
        public static Binding GetBinding(this BindableObject self, BindableProperty property)
        {
            // Get BindableObject.GetContext(BindableProperty) which is an internal member. Would be nice to remove that hard-coded method name... unfortunately, we can't know it at compile-time.
            MethodInfo getContext = typeof(BindableObject).GetTypeInfo().GetDeclaredMethod("GetContext");

            // The return type of GetContext is BindableObject.BindablePropertyContext which is private=(.
            object context = getContext?.Invoke(self, new object[] { property });

            // The internal class has a public field named "Binding" which is of type "Binding".
            var bindingField = context?.GetType().GetTypeInfo().GetDeclaredField("Binding");
            return bindingField?.GetValue(context) as Binding;
        }

        /// <summary>
        /// Returns null when there is no binding or the field is absent; the result is untyped
        /// because the expression type is not public.
        /// </summary>
        public static object GetBindingExpression(this Binding self)
        {
            // There is an internal readonly(!) field called "_expression" which...unsurprisingly... is the opaque "BindingExpression" behind the binding (if any).
            var expressionField = (self as Binding)?.GetType().GetTypeInfo().GetDeclaredField("_expression");

            return expressionField?.GetValue(self);
        }
    }
}
