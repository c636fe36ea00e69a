using System;

namespace Opencoding.Demo.CommandSecurity
{
    /// <summary>
    /// Marks command handler so framework will check if user has rights to call it.
    ///
    /// Use this attribute on command handler methods.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class SecureCommandHandlerAttribute : Attribute
    {
    }
}
