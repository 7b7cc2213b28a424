/*
 * Assembly-level attribute that stores an address string given at construction and exposes it
 * read-only.
 */
namespace torneTec.FlexRayMM.GUI.InternalDesign.Attributes;

using System;

[AttributeUsage(AttributeTargets.Assembly)]
public class AddressSupporterAttribute : Attribute
{
    String address;

    public AddressSupporterAttribute(String address)
    {
        this.address = address;
    }

    public String Address => this.address;
}
