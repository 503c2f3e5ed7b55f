using System;

internal static class Branding
{
    public const string CompanyName = "Northwind Labs";
    public const string CompanyShortName = "NorthwindLabs";
    public const string Trademark = "All Rights Reserved";
    public const string ProductName = "PolicyServer";
    public const string FileDescription = "Northwind Labs Endpoint Encryption Security Components";

    public const string LegacyCompanyName = "Bluefin Systems";
    public const string CompanyNameInc = "Northwind Labs Incorporated.";
    public const string Copyright = "Copyright © 2021. Northwind Labs Incorporated.";

    /// <summary>
    /// Each Old* attribute name has a current AttributeName* counterpart just below it, so the
    /// older label and the newer label are both available.
    /// </summary>
    public const string OldAttributeNameFDEVersion = "DataArmor Version";
    public const string OldAttributeNameFaVersion = "FileArmor Version";
    public const string AttributeNameFDEVersion   = "Full Disk Encryption Version";
    public const string AttributeNameFaVersion = "File Encryption Version";
    public const string OldFDECydaNiaApplicationName = "DataArmor";
    public const string OldFaCydaNiaApplicationName = "FileArmor";
    public const string TMEEProxyInstallerProductName = "Proxy Installation Tool";
}
