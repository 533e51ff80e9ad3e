/// <summary>
/// Enums for asset bundle location, bundle unload mode and device rotation.
/// </summary>
public enum AssetBundleLocation
{
	Resources,
	Streaming,
	Server,
	ServerOnly,
	Max,
}

public enum BundleUnloadType
{
	Non,
	Blocked,
	Unload,
	Default = Unload,
}

public enum DeviceRotateType
{
	Unknown,
	Landscape,
	Portrait,
}
