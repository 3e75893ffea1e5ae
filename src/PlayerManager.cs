/*
 * Drives the player object: it turns pointer input into shots, fills a power meter while the
 * button is held, runs a timed laser mode and keeps looping scene animations going. Start
 * registers three per-frame UniRx streams, each disposed with this object: one for press, hold and
 * release, one that keeps the camera's x on the player during part_finished, and one that runs
 * laser ticks and the meter's charge and decay during gaming. Each shot is a pooled object tweened
 * from just in front of the player to the transform given to SetTargetPos; on arrival it goes back
 * to the pool and GameManager.ChangeCube is called. OnBarrier plays the hit sequence, then either
 * revives once or shows the fail panel. instance is only assigned in Start, so other scripts can
 * reach it only after that.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UniRx;
using DG.Tweening;
using UnityEngine.UI;

public class PlayerManager : MonoBehaviour
{
    public static PlayerManager instance { get; private set; }

    /// <summary>
    /// Hold time since the last shot; OnTouch fires once it reaches PlayerInfo.fire_rate_value and
    /// OnShoot sets it back to 0.
    /// </summary>
    private float count;
    /// <summary>
    /// Destination of every shot, read by OnShoot, so SetTargetPos must have been called before the
    /// first shot.
    /// </summary>
    private Transform targetPos;

    //频率值
    public float power;

    /// <summary>
    /// Signed timer for the meter: it grows while held (one charge step per 0.12 s) and falls after
    /// release (one decay step per -0.2 s), and is zeroed at each step and on each press during
    /// gaming.
    /// </summary>
    public float power_count;

    //激光时间
    public float laser_time;
    //激光持续时间
    public float laser_duration;
    //是否持续炫光
    public bool isLaser;

    //激光频率
    private float laser_count = 0.08f;

    //激光蓄力频率
    private float laser_speed = 0.025f;

    //激光
    private GameObject laser;

    //最小显示方块
    private GameObject show_cube;

    //方块大小
    private Vector3 cube_min_scale = new Vector3(0.65f, 0.65f, 0.65f);
    /// <summary>
    /// Start scale of the preview cube's 0.1 s pop-in back to cube_scale.
    /// </summary>
    private Vector3 show_cube_min_scale = new Vector3(0.2f, 0.2f, 0.2f);
    /// <summary>
    /// Full size of the preview cube and of each shot at launch; a shot shrinks to cube_min_scale
    /// during its flight.
    /// </summary>
    private Vector3 cube_scale = new Vector3(0.8f, 0.8f, 0.8f);

    /// <summary>
    /// One handle pair per ground 1 to 4; HandleRotate spins the pair for the current part, and
    /// MovePlayer and PlayerReviveAnim slide their parents open and shut.
    /// </summary>
    private Transform left_handle_1, left_handle_2, left_handle_3, left_handle_4;
    private Transform right_handle_1, right_handle_2, right_handle_3, right_handle_4;

    private Transform left_robotarm_1, left_robotarm_2, left_robotarm_3, left_robotarm_4;
    private Transform right_robotarm_1, right_robotarm_2, right_robotarm_3, right_robotarm_4;

    private Transform ball, fan, fan_p;

    /// <summary>
    /// Is 1 only when the current bullet is 10104; each OnBarrier with a revive left uses one up.
    /// </summary>
    private int revive_count;

    void Start()
    {

        instance = this;

        // Needs a child named "Line"; Find returns null without it and .gameObject would throw.
        laser = transform.Find("Line").gameObject;

        if (PlayerInfo.current_bullet == 10104)
        {
            revive_count = 1;
        }

        //点击事件
        Observable.EveryUpdate().Where(
            _ => (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
            && (GameManager.instance.GetGameState() == GameState.gaming || GameManager.instance.GetGameState() == GameState.ready)
        ).Subscribe(_ =>
        {
            // Asks for touch 0's finger, or the mouse pointer (-1) when there is no touch; taps
            // that land on UI are ignored.
            if (EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1)) return;

            // Press: during gaming it restarts the charge timer and shoots or shows the beam;
            // during ready it starts the run and spawns the preview cube.
            if (Input.GetMouseButtonDown(0))
            {
                switch (GameManager.instance.GetGameState())
                {
                    case GameState.gaming:
                        power_count = 0;
                        OnTouchDown();
                        break;
                    case GameState.ready:
                        // While the state is change, this stream's filter drops every click.
                        GameManager.instance.SetGameState(GameState.change);
                        GameManager.instance.StartGame();
                        UIManager.instance.StartGame();
                        // The pool key is the bullet id as text; the preview sits 1.8 ahead of the
                        // player, the same spot shots spawn from, and moves with the player.
                        show_cube = ObjectPool.instance.CreateObject(PlayerInfo.current_bullet + string.Empty,
                            new Vector3(transform.position.x, transform.position.y, transform.position.z + 1.8f),
                            transform.rotation);
                        show_cube.transform.SetParent(this.transform);
                        break;
                }


            }
            else if (Input.GetMouseButton(0))
            {
                if (GameManager.instance.GetGameState() == GameState.gaming)
                {
                    if (!isLaser)
                    {
                        OnTouch();
                    }
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // Release: brings back the preview cube that OnShoot hid; show_cube stays null
                // until the first press in ready.
                if (show_cube != null)
                {
                    if (!show_cube.activeSelf)
                    {
                        show_cube.SetActive(true);
                        show_cube.transform.localScale = show_cube_min_scale;
                        show_cube.transform.DOScale(cube_scale, 0.1f);
                    }
                }
            }
        }).AddTo(this);

        Observable.EveryUpdate().Where(
            _ => GameManager.instance.GetGameState() == GameState.part_finished
        ).Subscribe(_ =>
        {
            Camera.main.transform.position = new Vector3(transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
        }).AddTo(this);

        Observable.EveryUpdate().Where(
        _ => GameManager.instance.GetGameState() == GameState.gaming
        ).Subscribe(_ =>
        {
            //炫光状态逻辑处理
            if (isLaser)
            {
                // One tick per 0.08 s of gathered time; the frame that ticks adds nothing, so a
                // laser_value of 2 s gives somewhat fewer than 2 / 0.08 = 25 ticks.
                if (laser_time >= laser_count)
                {
                    MediaManager.instance.PlayShootAudio();
                    GameManager.instance.ChangeCube();
                    laser_time = 0;
                }
                else
                {
                    laser_time += Time.deltaTime;
                }

                laser_duration += Time.deltaTime;
                if (laser_duration >= PlayerInfo.laser_value) LaserOver();
            }
            //非炫光状态进行频率值蓄力
            else
            {
                // Holding off the UI charges the meter: 0.025 per 0.12 s, so 0 to 1 takes 40
                // steps, about 4.8 s; the return skips the decay below.
                if (Input.GetMouseButton(0))
                {
                    if (!EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1))
                    {
                        power_count += Time.deltaTime;
                        if (power_count >= 0.12f)
                        {
                            // At power 1 or more charging stops, though power_count keeps rising;
                            // the value is swapped for what UIManager.PowerMax returns.
                            if (power < 1)
                            {
                                power_count = 0;
                                power += 0.025f;
                                power = power >= 1 ? UIManager.instance.PowerMax() : power;
                                UIManager.instance.SetPowerProgress(power);
                            }
                        }
                        return;
                    }
                }

                // Only a part-filled meter decays, 0.025 per step, clamped at 0; a full one is
                // left for LaserOver to clear.
                if (power > 0 && power < 1)
                {
                    // The timer still holds what charging left, so the first step waits longer:
                    // from 0.1 it takes 0.3 s to reach -0.2.
                    power_count -= Time.deltaTime;
                    if (power_count <= -0.2f)
                    {
                        if (power > 0)
                        {
                            power_count = 0;
                            power -= 0.025f;
                            power = power < 0 ? 0 : power;
                            UIManager.instance.SetPowerProgress(power);
                        }
                    }
                }
            }

        }).AddTo(this);

        // Runs after the streams are set up and starts the looping animations.
        GetHandle();
    }

    /// <summary>
    /// Finds the body parts under the player and sixteen fixtures under the parent's GameSceneObj;
    /// the animations started at the end need every one of them to be found.
    /// </summary>
    public void GetHandle()
    {
        fan_p = transform.Find("body/F01");
        fan = transform.Find("body/fan");
        ball = transform.Find("body/ball");

        left_handle_1 = transform.parent.Find("GameSceneObj/ground1/Ornament/FixingDevice/left/handle");
        left_handle_2 = transform.parent.Find("GameSceneObj/ground2/Ornament/FixingDevice/left/handle");
        left_handle_3 = transform.parent.Find("GameSceneObj/ground3/Ornament/FixingDevice/left/handle");
        left_handle_4 = transform.parent.Find("GameSceneObj/ground4/Ornament/FixingDevice/left/handle");

        right_handle_1 = transform.parent.Find("GameSceneObj/ground1/Ornament/FixingDevice/right/handle");
        right_handle_2 = transform.parent.Find("GameSceneObj/ground2/Ornament/FixingDevice/right/handle");
        right_handle_3 = transform.parent.Find("GameSceneObj/ground3/Ornament/FixingDevice/right/handle");
        right_handle_4 = transform.parent.Find("GameSceneObj/ground4/Ornament/FixingDevice/right/handle");

        right_robotarm_1 = transform.parent.Find("GameSceneObj/ground1/Ornament/RoboticArm_r");
        right_robotarm_2 = transform.parent.Find("GameSceneObj/ground2/Ornament/RoboticArm_r");
        right_robotarm_3 = transform.parent.Find("GameSceneObj/ground3/Ornament/RoboticArm_r");
        right_robotarm_4 = transform.parent.Find("GameSceneObj/ground4/Ornament/RoboticArm_r");

        left_robotarm_1 = transform.parent.Find("GameSceneObj/ground1/Ornament/RoboticArm_l");
        left_robotarm_2 = transform.parent.Find("GameSceneObj/ground2/Ornament/RoboticArm_l");
        left_robotarm_3 = transform.parent.Find("GameSceneObj/ground3/Ornament/RoboticArm_l");
        left_robotarm_4 = transform.parent.Find("GameSceneObj/ground4/Ornament/RoboticArm_l");

        HandleRotate();

        FanRotate();

        RobotArmAnim();

    }

    //机械手动画
    public void RobotArmAnim()
    {
        // Only arm 1's return tween calls RobotArmAnim again, so all eight arms restart together
        // every 14 s (8 s out, 6 s back).
        left_robotarm_1.DOLocalMoveX(19.060f, 8).OnComplete(()=> 
        {
            left_robotarm_1.DOLocalMoveX(20.060f, 6).OnComplete(() =>
            {
                RobotArmAnim();
            });
        });

        left_robotarm_2.DOLocalMoveX(19.060f, 8).OnComplete(() =>
        {
            left_robotarm_2.DOLocalMoveX(20.060f, 6);
        });

        left_robotarm_3.DOLocalMoveX(19.060f, 8).OnComplete(() =>
        {
            left_robotarm_3.DOLocalMoveX(20.060f, 6);
        });

        left_robotarm_4.DOLocalMoveX(19.060f, 8).OnComplete(() =>
        {
            left_robotarm_4.DOLocalMoveX(20.060f, 6);
        });

        right_robotarm_1.DOLocalMoveX(-17.130f, 8).OnComplete(() =>
        {
            right_robotarm_1.DOLocalMoveX(-18.130f, 6);
        });

        right_robotarm_2.DOLocalMoveX(-17.130f, 8).OnComplete(() =>
        {
            right_robotarm_2.DOLocalMoveX(-18.130f, 6);
        });

        right_robotarm_3.DOLocalMoveX(-17.130f, 8).OnComplete(() =>
        {
            right_robotarm_3.DOLocalMoveX(-18.130f, 6);
        });

        right_robotarm_4.DOLocalMoveX(-17.130f, 8).OnComplete(() =>
        {
            right_robotarm_4.DOLocalMoveX(-18.130f, 6);
        });
    }

    //风扇转动动画
    public void FanRotate()
    {
        // Both fan parts spin at a steady rate over 4 s; fan_p finishing restarts the whole
        // method.
        fan.DOLocalRotate(new Vector3(-3600, -90, -90), 4).SetEase(Ease.Linear);
        fan_p.DOLocalRotate(new Vector3(-720, 90, -270), 4).SetEase(Ease.Linear).OnComplete(() => 
        {
            FanRotate();
        });

        // Four 1 s pulses fill the same 4 s, so the ball's pulsing lines up with each fan cycle.
        ball.DOScale(new Vector3(0.31f, 0.31f, 0.31f), 1).SetEase(Ease.Linear).OnComplete(()=> 
        {
            ball.DOScale(new Vector3(0.33f, 0.33f, 0.33f), 1).SetEase(Ease.Linear).OnComplete(() =>
            {
                ball.DOScale(new Vector3(0.31f, 0.31f, 0.31f), 1).SetEase(Ease.Linear).OnComplete(() =>
                {
                    ball.DOScale(new Vector3(0.33f, 0.33f, 0.33f), 1).SetEase(Ease.Linear);
                });
            });
        });
    }

    //机械手臂动画
    public void HandleRotate()
    {
        // The part is read again each time a 2 s spin ends, so a part change takes effect on the
        // next cycle; -720 is two full turns.
        if(GameManager.instance.part == 1)
        {
            left_handle_1.DOLocalRotate(new Vector3(-720, 0, 0), 2).SetEase(Ease.Linear);
            right_handle_1.DOLocalRotate(new Vector3(-720, 0, -180), 2).SetEase(Ease.Linear).OnComplete(() => 
            {
                HandleRotate();
            });
        }else if(GameManager.instance.part == 2)
        {
            left_handle_2.DOLocalRotate(new Vector3(-720, 0, 0), 2).SetEase(Ease.Linear);
            right_handle_2.DOLocalRotate(new Vector3(-720, 0, -180), 2).SetEase(Ease.Linear).OnComplete(() =>
            {
                HandleRotate();
            });
        }else if(GameManager.instance.part == 3)
        {
            left_handle_3.DOLocalRotate(new Vector3(-720, 0, 0), 2).SetEase(Ease.Linear);
            right_handle_3.DOLocalRotate(new Vector3(-720, 0, -180), 2).SetEase(Ease.Linear).OnComplete(() =>
            {
                HandleRotate();
            });
        }
        else
        {
            // Any part other than 1 to 3 spins ground 4's pair.
            left_handle_4.DOLocalRotate(new Vector3(-720, 0, 0), 2).SetEase(Ease.Linear);
            right_handle_4.DOLocalRotate(new Vector3(-720, 0, -180), 2).SetEase(Ease.Linear).OnComplete(() =>
            {
                HandleRotate();
            });
        }
    }

    /// <summary>
    /// Shoot audio plays only for landed shots during gaming and outside part 4.
    /// </summary>
    public void OnBulletDestroy(GameObject go, bool isPlay = false)
    {
        if (GameManager.instance.GetGameState() == GameState.gaming && isPlay)
        {
            if (GameManager.instance.part != 4)
            {
                MediaManager.instance.PlayShootAudio();
            }
        }

        // Tweens are killed before pooling so a reused object starts with none still running.
        go.transform.DOKill();
        ObjectPool.instance.ReturnObject(go);
    }

    /// <summary>
    /// In laser mode a press shows the beam instead of firing.
    /// </summary>
    private void OnTouchDown()
    {
        if (!isLaser)
        {
            OnShoot();
        }
        else
        {
            ShowLaser();
        }
    }

    private void OnTouch()
    {
        // The frame that fires adds no time: with fire_rate_value 0.2 at 60 fps a shot comes about
        // every 13 frames.
        if (count >= PlayerInfo.fire_rate_value)
        {
            OnShoot();
        }
        else
        {
            count += Time.deltaTime;
        }
    }

    /// <summary>
    /// Tutorial shot counter: 0 until the tutorial starts, then shot n leaves it at n + 1.
    /// </summary>
    private int teach;

    /// <summary>
    /// FinishShootTeach runs once teach passes 9, from the ninth counted shot on and on every later
    /// one.
    /// </summary>
    private void OnShoot()
    {
        if (!PlayerInfo.isShootTeach)
        {
            if(teach < 1)
            {
                teach = 1;
                UIManager.instance.ShowShootTeach2();
            }
        }

        if(teach > 0)
        {
            teach++;
            if(teach > 9)
            {
                UIManager.instance.FinishShootTeach();
            }
        }
        // In laser mode only the tutorial counting happens.
        if (isLaser) return;
        // Hides the preview while the shot flies; release or MovePlayer shows it again.
        show_cube.gameObject.SetActive(false);
        GameObject go = ObjectPool.instance.CreateObject(PlayerInfo.current_bullet + string.Empty,
            new Vector3(transform.position.x, transform.position.y, transform.position.z + 1.8f), transform.rotation);
        // PlayerShake kills all transform tweens on the player, so it must not be called while a
        // move tween is running.
        PlayerShake();
        go.transform.localScale = cube_scale;
        go.transform.SetParent(GameManager.instance.bullets);
        if (GameOptionState.isShake)
        {
            GameManager.instance.android_tools.Shake(20);
        }
        // Scale and move share fly_rate_value, so the shot arrives at its smallest size.
        go.transform.DOScale(cube_min_scale, PlayerInfo.fly_rate_value)
            .OnUpdate(() =>
            {

            });
        // Aims 0.76 above the target; arrival counts as a landed shot, then calls ChangeCube.
        go.transform.DOMove(new Vector3(targetPos.position.x, targetPos.position.y + 0.76f, targetPos.position.z), PlayerInfo.fly_rate_value).SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                OnBulletDestroy(go, true);
                GameManager.instance.ChangeCube();
            });
        count = 0;
    }

    public void SetTargetPos(Transform target)
    {
        targetPos = target;
    }

    /// <summary>
    /// Opens ground 1's handles, then lifts the player to y 8, slides it to x target over 2.5 s and
    /// lowers it to y 1.5, about 5.1 s in all; at the end it closes grounds 2 to 4, starts the
    /// game, sets gaming and brings back the preview.
    /// </summary>
    public void MovePlayer(float target)
    {
        left_handle_1.parent.DOLocalMoveX(-0.90f, 1.1f);
        right_handle_1.parent.DOLocalMoveX(0.90f, 1.1f).OnComplete(() =>
         {
             transform.DOMoveY(8, 0.75f).OnComplete(() =>
             {
                 transform.DOMoveX(target, 2.5f).OnComplete(() =>
                 {
                     transform.DOMoveY(1.5f, 0.75f).OnComplete(() =>
                     {
                         UIManager.instance.ResetWorldPos();
                         GameManager.instance.StartGame();
                         left_handle_2.parent.DOLocalMoveX(-0.1f, 0.8f);
                         right_handle_2.parent.DOLocalMoveX(0.1f, 0.8f);
                         left_handle_3.parent.DOLocalMoveX(-0.1f, 0.8f);
                         right_handle_3.parent.DOLocalMoveX(0.1f, 0.8f);
                         left_handle_4.parent.DOLocalMoveX(-0.1f, 0.8f);
                         right_handle_4.parent.DOLocalMoveX(0.1f, 0.8f);
                         GameManager.instance.SetGameState(GameState.gaming);

                         // Needs show_cube from the press in ready.
                         if (!show_cube.activeSelf)
                         {
                             show_cube.SetActive(true);
                             show_cube.transform.localScale = show_cube_min_scale;
                             show_cube.transform.DOScale(cube_scale, 0.1f);
                         }
                     });
                 });
             });
         });

        // Grounds 2 to 4 open at the same time as ground 1.
        left_handle_2.parent.DOLocalMoveX(-0.90f, 1.1f);
        right_handle_2.parent.DOLocalMoveX(0.90f, 1.1f);
        left_handle_3.parent.DOLocalMoveX(-0.90f, 1.1f);
        right_handle_3.parent.DOLocalMoveX(0.90f, 1.1f);
        left_handle_4.parent.DOLocalMoveX(-0.90f, 1.1f);
        right_handle_4.parent.DOLocalMoveX(0.90f, 1.1f);
    }

    /// <summary>
    /// Once isLaser is set, the gaming stream ticks the laser and counts its duration.
    /// </summary>
    public void LaserStart()
    {
        isLaser = true;
        ShowLaser();
        MediaManager.instance.PlayLaserAudio();
    }

    /// <summary>
    /// The isLaser guard makes extra calls do nothing; it zeroes both timers and the meter and
    /// hides the beam.
    /// </summary>
    public void LaserOver()
    {
        if (isLaser)
        {
            isLaser = false;
            laser_time = 0;
            laser_duration = 0;
            laser.SetActive(false);
            power = 0;
            UIManager.instance.LaserOver();
        }
    }

    public void ShowLaser()
    {
        laser.SetActive(true);
    }

    /// <summary>
    /// Hides the beam and restarts the tick timer but stays in laser mode, so the next press shows
    /// it again.
    /// </summary>
    public void HideLaser()
    {
        laser_time = 0;
        laser.SetActive(false);
    }

    /// <summary>
    /// Spawns a copy of the current bullet at z 14.1 under the player, ends the game, vibrates 650
    /// (a shot uses 20), then flies the copy back onto the player.
    /// </summary>
    public void OnBarrier()
    {
        GameObject go = ObjectPool.instance.CreateObject(PlayerInfo.current_bullet + string.Empty, new Vector3(transform.position.x, transform.position.y, 14.1f), transform.rotation);

        go.transform.SetParent(this.transform);
        go.transform.localScale = new Vector3(0.68f, 0.68f, 0.68f);
        GameManager.instance.GameFail();
        if (GameOptionState.isShake)
        {
            GameManager.instance.android_tools.Shake(650);
        }

        MediaManager.instance.PlayAudio("cartoon_fishout");
        MediaManager.instance.ShowParticle("effect/hit_effect_0", go.transform.position);

        go.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.8f).SetEase(Ease.Linear);
        go.transform.DOMoveZ(transform.position.z, 0.85f).SetEase(Ease.Linear);

        // Up 6 in 0.45 s, then down to 2 above the player in 0.35 s; the scale and z tweens run at
        // the same time.
        go.transform.DOMoveY(transform.position.y + 6, 0.45f).OnComplete(() =>
        {
            go.transform.DOMoveY(instance.transform.position.y + 2, 0.35f).SetEase(Ease.Linear).OnComplete(() =>
            {
                MediaManager.instance.ShowParticle("effect/hit_effect_1", go.transform.position);
                MediaManager.instance.PlayAudio("cartoon_glass");
                OnBulletDestroy(go.transform.gameObject);
                // The player is hidden here and shown again by PlayerReviveAnim.
                instance.gameObject.SetActive(false);
                if(revive_count > 0)
                {
                    PlayerReviveAnim();
                    revive_count--;
                }
                else
                {
                    // The string must match the ShowFailPanel method name.
                    Invoke("ShowFailPanel", 2);
                }
            });
        });
    }

    void ShowFailPanel()
    {
        UIManager.instance.ShowFailedPanel();
    }

    /// <summary>
    /// -10 means the rest position is not yet recorded; the first shake stores the player's z and
    /// later shakes return to it.
    /// </summary>
    private float origin_z = -10;

    public void PlayerShake()
    {
        if(origin_z == -10)
        {
            origin_z = transform.position.z;
        }

        // Pushes forward or back by up to 0.3.
        float end_val = origin_z + Random.Range(-0.3f, 0.3f);

        // Kills every tween on this transform, including MovePlayer's or a revive's moves if they
        // are running.
        transform.DOKill();

        // 0.03 s out and 0.03 s back.
        transform.DOMoveZ(end_val, 0.03f).OnComplete(()=> 
        {
            transform.DOMoveZ(origin_z, 0.03f);
        });
    }

    /// <summary>
    /// Drops the player from y 23 back to its height over 2 s with grounds 1 to 3's handles open,
    /// closes them, then calls GameManager.Revive.
    /// </summary>
    public void PlayerReviveAnim()
    {
        var tar_pos = transform.position.y;
        transform.position = new Vector3(transform.position.x, 23, transform.position.z);
        gameObject.SetActive(true);
        left_handle_1.parent.DOLocalMoveX(-0.90f, 1.1f);
        right_handle_1.parent.DOLocalMoveX(0.90f, 1.1f);
        left_handle_2.parent.DOLocalMoveX(-0.90f, 1.1f);
        right_handle_2.parent.DOLocalMoveX(0.90f, 1.1f);
        left_handle_3.parent.DOLocalMoveX(-0.90f, 1.1f);
        right_handle_3.parent.DOLocalMoveX(0.90f, 1.1f);
        transform.DOMoveY(tar_pos, 2).OnComplete(()=> 
        {
            left_handle_1.parent.DOLocalMoveX(-0.1f, 0.8f);
            right_handle_1.parent.DOLocalMoveX(0.1f, 0.8f);
            left_handle_2.parent.DOLocalMoveX(-0.1f, 0.8f);
            right_handle_2.parent.DOLocalMoveX(0.1f, 0.8f);
            left_handle_3.parent.DOLocalMoveX(-0.1f, 0.8f);
            right_handle_3.parent.DOLocalMoveX(0.1f, 0.8f);
            GameManager.instance.Revive();
        });
    }
}
