/*
 * Serializable pairing of a service kind with its address string.
 */
using System;

[Serializable]
public class ServiceAdress
{
    public ServiceKind serviceKind;

    public string serviceAdress;
}
