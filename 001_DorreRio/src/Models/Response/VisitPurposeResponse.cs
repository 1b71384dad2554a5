/*
 * Describes one visit purpose by its guid, purpose text and active flag.
 */
using System;

namespace DorreRio.Models.Response;

public class VisitPurposeResponse
{
    public Guid VisitPurposeGuid { get; set; }
    public string? Purpose { get; set; }
    public bool IsActive { get; set; }
}
