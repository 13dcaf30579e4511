/*
 * Marks a class with the mediator type to build for it. Create builds that mediator by reflection,
 * passing the marked object as the only constructor argument.
 */
using System;
using UnityEngine;

namespace SELSAVIO.MVC
{
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class RegisterAttribute : System.Attribute
    {
        public Type MediatorType;

        public RegisterAttribute(Type MediatorType)
        {
            this.MediatorType = MediatorType;
        }

        public static IMediator Create(object target)
        {
            // Create returns null when target is null or its class carries no RegisterAttribute.
            IMediator mediator = null;
            if (target == null)
            {
                return null;
            }

            object[] attributes = target.GetType().GetCustomAttributes(true);
            if (attributes != null)
            {
                foreach (System.Attribute attribute in attributes)
                {
                    var registerAttr = attribute as RegisterAttribute;
                    if (registerAttr != null)
                    {
                        // Activator throws if MediatorType has no constructor that accepts the
                        // target. If the created object is not an IMediator, the as-cast gives
                        // null.
                        mediator = Activator.CreateInstance(registerAttr.MediatorType, new object[] { target }) as IMediator;
                    }
                }
            }
            return mediator;
        }
    }
}
