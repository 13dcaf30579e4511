/*
 * Unity component that, on Awake and OnEnable, finds a sibling MonoBehaviour marked with
 * RegisterAttribute, builds its mediator and registers it with the Facade, replacing any mediator
 * already under that name. The static owners map records which component registered each name
 * last. On destroy, or on disable when IsDestroyOnDisable is set, only that owner removes the
 * mediator; a component whose name was taken over just drops its references.
 */
using SELSAVIO.MVC;
using System;
using System.Collections.Generic;
using UnityEngine;

public class __RegisterMediator : MonoBehaviour
{
    public bool IsDestroyOnDisable;
    private MonoBehaviour target;
    private IMediator mediator;
    private static readonly Dictionary<string, __RegisterMediator> owners = new Dictionary<string, __RegisterMediator>();

    private void Awake()
    {
        RegistTarget();
    }

    private void OnEnable()
    {
        RegistTarget();
    }

    void OnDisable()
    {
        if (IsDestroyOnDisable)
        {
            OnDestroy();
        }
    }

    private void OnDestroy()
    {
        if (mediator != null)
        {
            __RegisterMediator owner;
            if (owners.TryGetValue(mediator.MediatorName, out owner) && ReferenceEquals(owner, this))
            {
                Facade.Instance.RemoveMediator(mediator.MediatorName);
                owners.Remove(mediator.MediatorName);
            }
            target = null;
            mediator = null;
        }
    }

    private void RegistTarget()
    {
        // Awake and OnEnable both run on activation, and this check stops the second one from
        // registering again. target is cleared only in OnDestroy, so a plain disable and re-enable
        // keeps the existing registration.
        if (target == null)
        {
            target = FindScriptWithRegisterAttr();
            mediator = SELSAVIO.MVC.RegisterAttribute.Create(target);
            if (Facade.Instance.HasMediator(mediator.MediatorName))
            {
                Facade.Instance.RemoveMediator(mediator.MediatorName);
            }
            Facade.Instance.RegisterMediator(mediator);
            owners[mediator.MediatorName] = this;
        }
    }

    private MonoBehaviour FindScriptWithRegisterAttr()
    {
        MonoBehaviour returnScript = null;
        List<MonoBehaviour> scriptList = new List<MonoBehaviour>();
        GetComponents<MonoBehaviour>(scriptList);
        // If several components carry the attribute, the last one in GetComponents order wins,
        // because break leaves only the inner attribute loop.
        foreach (MonoBehaviour script in scriptList)
        {
            object[] attributes = script.GetType().GetCustomAttributes(true);
            foreach (System.Attribute attribute in attributes)
            {
                if (attribute is SELSAVIO.MVC.RegisterAttribute)
                {
                    returnScript = script;
                    break;
                }
            }
        }
        return returnScript;
    }
}
