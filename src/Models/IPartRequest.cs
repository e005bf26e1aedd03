/*
 * Declares create, read, update and delete operations on PartRequest records, keyed by integer.
 */
namespace TELRERIX.Models;

internal interface IPartRequest
{
    PartRequest Create();
    PartRequest Create(PartRequest request);

    PartRequest Read(int key);

    PartRequest Update();
    PartRequest Update(PartRequest request);

    int Delete(int key);
}
