/*
 * Holds one end-of-day record. EndDate may be null, but a null StartDate fails deserialization.
 */
using System;

namespace PrisaRel.Client.Dto;

public class EndOfDayDto
{
    public int Id { get; set; }
    public DateTime StartDate { get; set; }
    public DateTime? EndDate { get; set; }
    public string StartDateNote { get; set; }
    public string EndDateNote { get; set; }
    public bool Open { get; set; }
}
