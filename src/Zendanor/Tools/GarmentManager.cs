/*
 * Declares a MonoBehaviour with no members, so attaching it to an object adds no behavior.
 */
using CytaVan.Core;
using Zendanor.Core;
using Zendanor.Data;
using UnityEngine;

namespace Zendanor.Tools
{
    public class GarmentManager: MonoBehaviour
    {

    }
}
