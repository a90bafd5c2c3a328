/*
 * Gives readable names for a MethodBase even when it is the MoveNext of an async method's state
 * machine. When the declaring type implements IAsyncStateMachine, both methods look in the
 * enclosing type for the method whose AsyncStateMachineAttribute names that state-machine type.
 * They return that method's name or its declaring type's name. Otherwise they return the method's
 * own name or its declaring type's name, and failures inside the lookup come back as strings.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace PacketParser.Performance
{
  public static class MemberBaseExtension
  {
    public static string GetMethodName(this MethodBase method)
    {
      // Example: for the state machine of LoadAsync nested in Foo, this returns LoadAsync, and
      // GetMethodDeclaringName returns Foo.
      if(method.DeclaringType.GetInterfaces().Any(i => i == typeof(IAsyncStateMachine))
        )
      {
        try
        {
          var generatedType = method.DeclaringType;
          // Searches static and instance, public and non-public methods declared directly on the
          // enclosing type. If none has a matching attribute, the sentinel foundMethod_is_null is
          // returned.
          return generatedType.DeclaringType
             .GetMethods(BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
            .FirstOrDefault(m => m.GetCustomAttribute<AsyncStateMachineAttribute>()?.StateMachineType == generatedType)?.Name ?? "foundMethod_is_null";
        }
        catch (Exception ex)
        {
          var value = "exception:" + ex.Message + "\r\n";
          try
          {
            var generatedType = method.DeclaringType;
            var methodNames =  generatedType.DeclaringType
                       .GetMethods(BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                      .Select(p =>string.Format(@"✔️CGP:{0}➡️N:{1}➡️MT:{2}➡️A:{3}➡️G:{4}", p.ContainsGenericParameters,
                                                                                                        p.Name,p.MemberType,p.IsAbstract,p.IsGenericMethod)); ;
            value+="methodNames:"+string.Join("\r\n",methodNames)+"\r\n";
           
            value += string.Format("originalType:{0}\r\n", generatedType.DeclaringType);
          }
          catch(Exception ex2)
          {
            value += "\r\n❌catch exception:"+ex2.Message;
          }
          // The caller gets only the first exception's message, prefixed with exception! and one
          // backslash.
          return "exception!\\" + ex.Message;
        }
      }
      else
        return method.Name;
    }

    public static string GetMethodDeclaringName(this MethodBase method)
    {
      if (method.DeclaringType.GetInterfaces().Any(i => i == typeof(IAsyncStateMachine))
     )
      {
        try
        {
          var generatedType = method.DeclaringType;
          // Same search as GetMethodName, but returns the found method's declaring type name, or
          // FoundMethodIsNull!! when nothing matches.
          return generatedType.DeclaringType
             .GetMethods(BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
            .FirstOrDefault(m => m.GetCustomAttribute<AsyncStateMachineAttribute>()?.StateMachineType == generatedType)?.DeclaringType?.Name ?? "FoundMethodIsNull!!";
        }
        catch (Exception ex)
        {
          var value = "exception:" + ex.Message + "\r\n";
          try
          {
            var generatedType = method.DeclaringType;
            var methodNames = generatedType.DeclaringType
                       .GetMethods(BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                      .Select(p => string.Format(@"✔️CGP:{0}➡️N:{1}➡️MT:{2}➡️A:{3}➡️G:{4}", p.ContainsGenericParameters,
                                                                                                        p.Name, p.MemberType, p.IsAbstract, p.IsGenericMethod)); ;
            value += "methodNames:" + string.Join("\r\n", methodNames) + "\r\n";

            value += string.Format("originalType:{0}\r\n", generatedType.DeclaringType);
          }
          catch (Exception ex2)
          {
            value += "\r\n❌catch exception:" + ex2.Message;
          }
          return "exception!\\" + ex.Message;
        }
      }
      else
        return method.DeclaringType.Name;
    }
  }
}
