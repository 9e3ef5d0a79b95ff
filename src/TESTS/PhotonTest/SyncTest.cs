/*
 * Keeps a networked object's position in step over Photon. The owning client writes its position
 * into the stream, and other clients read it as a target that Update eases toward each frame.
 */
using UnityEngine;

namespace TESTS.PhotonTest
{
    class SyncTest : Photon.MonoBehaviour
    {
        private Vector3 _trueLoc = new Vector3();
        private Quaternion _trueRot;
        private PhotonView _pv;
        void Start()
        {
            _pv = GetComponent<PhotonView>();
        }

        void Update()
        {
            if (!_pv.isMine)
            {
                // Each frame covers a fraction deltaTime*10 of the remaining gap, about a sixth at
                // 60 fps, which smooths motion between network updates.
                transform.position = Vector3.Lerp(transform.position, _trueLoc, Time.deltaTime * 10);
                transform.rotation = Quaternion.Lerp(transform.rotation, _trueRot, Time.deltaTime * 10);
            }
        }

        public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
        {
            if (stream.isReading) //otherPlayerActions
            {
                if (!_pv.isMine)
                {
                    // Must read the same values, in the same order, as the writer sends: here one
                    // Vector3.
                    _trueLoc = (Vector3)stream.ReceiveNext();
                }
            }
            else //OurPlayerActions
            {
                if (_pv.isMine)
                {
                    stream.SendNext(transform.position);
                }
            }           
        }
    }
}
