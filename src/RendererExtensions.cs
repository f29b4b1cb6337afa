/*
 * Adds a Renderer extension that tests whether a renderer's bounds fall inside a camera's view.
 */
using UnityEngine;

/**
 *  Provides some extensions to the core 
 */
public static class RendererExtensions
{
    /**
     *  Determines if the given renderer pertains to an object that is visible from a camera perspective 
     *
     *  @param  renderer    The renderer that pertains to our object 
     *  @param  camera      The camera calculating visibility 
     *
     *  @return if the renderer's object is visible from the camera's perspective 
     */
    public static bool IsVisibleFrom(this Renderer renderer, Camera camera)
    {
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
        // Tests the world-space bounding box against the six frustum planes, so a partly visible
        // box counts as visible and occlusion is ignored.
        return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
    }
}
