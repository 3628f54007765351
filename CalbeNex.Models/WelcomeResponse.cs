/*
 * Adds no members; the base constructor creates its template, previous/next and proceed-button
 * objects.
 */
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
    public class WelcomeResponse:BaseEnrollmentResponse
    {
    }
}
