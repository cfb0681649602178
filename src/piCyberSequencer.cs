/*
 * Animates the local transform through a looping list of '|'-separated commands, running one
 * command per stepTime. On each step, ParseCommand snaps the transform to the last target, makes
 * that the new start and builds a new target from the command's move, rotate and scale tokens.
 * Between steps, Update interpolates from start to target by the fraction of the step that has
 * passed. startTimeOffset and indexOffset shift where each instance begins.
 */
using UnityEngine;
public class piCyberSequencer : MonoBehaviour
{
    private enum cyberSequenceMoveType
    {
        Move,
        Rotate,
        Scale
    }
    string[] commands;
    int index = 0;
    public string Sequence = string.Empty;
    public float rotationStep = 90;
    public float moveStep = 1;
    public float scaleStep = 0.5f;
    public float stepTime = 1;
    /// <summary>
    /// Starts at 1, the default stepTime, so with default settings the first command runs on the
    /// first frame.
    /// </summary>
    float currentTime = 1;
    public float startTimeOffset = 0;
    public int indexOffset = 0;
    public bool reverse;
    public bool useUnscaledTime;
    /// <summary>
    /// prev* hold the start of the current step and target* its end, both in local space. They are
    /// the interpolation endpoints.
    /// </summary>
    Vector3 prevPosition;
    Vector3 prevRotation;
    Vector3 prevScale;
    Vector3 targetPosition;
    Vector3 targetRotation;
    Vector3 targetScale;

    // Use this for initialization
    void Start()
    {
        // An empty Sequence splits into one empty command, which leaves the transform where it is.
        commands = Sequence.Split('|');
        // Adding the offset advances the phase. With stepTime 1 and offset 0.3, the first step
        // fires at once and 0.3 is left over, so this instance runs 0.3 ahead of one with no
        // offset.
        currentTime += startTimeOffset;
        index += indexOffset;
        prevPosition = transform.localPosition;
        prevRotation = transform.localRotation.eulerAngles;
        prevScale = transform.localScale;
        targetPosition = prevPosition;
        targetRotation = prevRotation;
        targetScale = prevScale;
    }

    // Update is called once per frame
    void Update()
    {
        if (!useUnscaledTime)
        {
            currentTime += Time.deltaTime;
        }
        else
        {
            currentTime += Time.unscaledDeltaTime;
        }
        // Only one command runs per frame, even if more than one stepTime has built up. The
        // remainder is kept rather than reset.
        if (currentTime > stepTime)
        {
            // Checked before use because indexOffset can push index past the end. It resets to 0
            // rather than wrapping: an offset of 5 with three commands starts at the first
            // command.
            if (index > commands.Length - 1)
            {
                index = 0;
            }
            currentTime -= stepTime;
            string command = commands[index];

            ParseCommand(command);
            

            index++;
            if (index > commands.Length - 1)
            {
                index = 0;
            }
        }

        //lerpzzz
        float timeProgress = currentTime / stepTime;

        // timeProgress is usually just above 0 after a step. Lerp clamps it to the 0 to 1 range,
        // so a long frame cannot overshoot the target.
        transform.localPosition = Vector3.Lerp(prevPosition, targetPosition, timeProgress);
        transform.localRotation = Quaternion.Euler(Vector3.Lerp( prevRotation, targetRotation, timeProgress));
        transform.localScale = Vector3.Lerp(prevScale, targetScale, timeProgress);
    }

    void ParseCommand(string command)
    {
        int position = 0;
        Vector3 moveVector = Vector3.zero;
        Vector3 rotationVector = Vector3.zero;
        Vector3 scaleVector = Vector3.zero;
        //assume the transformation is done, so correct

        //set to the same place have before, prior to offset correction
        transform.localPosition = targetPosition;
        // Snapping to the exact target first keeps a partial last frame from carrying over into
        // the next step.
        transform.localRotation = Quaternion.Euler(targetRotation);
        transform.localScale = targetScale;
        //and set to the next value to save
        prevPosition = targetPosition;
        prevRotation = targetRotation;
        prevScale = targetScale;

        // Each token has three characters. The first is a sign: '+' is positive and anything else
        // negative. The second is a type: r, m or s, with any other letter treated as move. The
        // third is an axis: x, y, z, or a for all three; any other letter adds nothing. Spaces
        // between tokens are skipped.
        while (position < command.Length)
        {
            if (command[position] == ' ')
            {
                position++;
            }
            else
            {
                int direction = command[position] == '+'? 1 : -1;
                // reverse flips every token's sign, so the same Sequence plays the opposite moves.
                if (reverse)
                {
                    direction = -direction;
                }
                position++;
                cyberSequenceMoveType type = cyberSequenceMoveType.Move;
                if (command[position] == 'r')
                {
                    type = cyberSequenceMoveType.Rotate;
                }
                else if (command[position] == 'm')
                {
                    type = cyberSequenceMoveType.Move;
                }
                else if (command[position] == 's')
                {
                    type = cyberSequenceMoveType.Scale;
                }

                position++;
                if (command[position] == 'x')
                {
                    if (type == cyberSequenceMoveType.Move)
                    {
                        moveVector.x += moveStep * direction;
                    }
                    else if (type == cyberSequenceMoveType.Rotate)
                    {
                        rotationVector.x += rotationStep * direction;
                    }
                    else if (type == cyberSequenceMoveType.Scale)
                    {
                        scaleVector.x += scaleStep * direction;
                    }

                }
                else if (command[position] == 'y')
                {
                    if (type == cyberSequenceMoveType.Move)
                    {
                        moveVector.y += moveStep * direction;
                    }
                    else if (type == cyberSequenceMoveType.Rotate)
                    {
                        rotationVector.y += rotationStep * direction;
                    }
                    else if (type == cyberSequenceMoveType.Scale)
                    {
                        scaleVector.y += scaleStep * direction;
                    }

                }
                else if (command[position] == 'z')
                {
                    if (type == cyberSequenceMoveType.Move)
                    {
                        moveVector.z += moveStep * direction;
                    }
                    else if (type == cyberSequenceMoveType.Rotate)
                    {
                        rotationVector.z += rotationStep * direction;
                    }
                    else if (type == cyberSequenceMoveType.Scale)
                    {
                        scaleVector.z += scaleStep * direction;
                    }
                }
                else if (command[position] == 'a')//a = all
                {
                    // With scaleStep 0.5, "+sa" takes a scale of (1,1,1) to (1.5,1.5,1.5) over one
                    // step.
                    if (type == cyberSequenceMoveType.Move)
                    {
                        moveVector.x += moveStep * direction;
                        moveVector.y += moveStep * direction;
                        moveVector.z += moveStep * direction;
                    }
                    else if (type == cyberSequenceMoveType.Rotate)
                    {
                        rotationVector.x += rotationStep * direction;
                        rotationVector.y += rotationStep * direction;
                        rotationVector.z += rotationStep * direction;
                    }
                    else if (type == cyberSequenceMoveType.Scale)
                    {
                        scaleVector.x += scaleStep * direction;
                        scaleVector.y += scaleStep * direction;
                        scaleVector.z += scaleStep * direction;
                    }
                }

                position++;
            }
        }

        
        // Targets are relative to the start of this step, so changes compound: two "+ry" steps
        // with rotationStep 90 end at 180 degrees.
        targetPosition = prevPosition + moveVector;
        targetRotation = prevRotation + rotationVector;
        targetScale = prevScale + scaleVector;
    }
}
