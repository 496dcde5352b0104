/*
 * Declares a check for sprite collection use and a forced rebuild.
 */
namespace tk2dRuntime {
public interface ISpriteCollectionForceBuild {
  bool UsesSpriteCollection (tk2dSpriteCollectionData spriteCollection);
  void ForceBuild ();
}
}
